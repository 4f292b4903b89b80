namespace QuanoDor.Droid
{
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		
		public partial class Color
		{
			
			public const int d9l00e = 2131099648;
			
			public const int e4e4e4 = 2131099649;
			
			public const int white_color = 2131099650;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Dimension
		{
			
			public const int abc_action_bar_content_inset_material = 2131361813;
			
			public const int abc_action_bar_content_inset_with_nav = 2131361814;
			
			public const int abc_action_bar_default_height_material = 2131361802;
			
			public const int abc_action_bar_default_padding_end_material = 2131361815;
			
			public const int abc_action_bar_default_padding_start_material = 2131361816;
			
			public const int abc_action_bar_elevation_material = 2131361818;
			
			public const int abc_action_bar_icon_vertical_padding_material = 2131361819;
			
			public const int abc_action_bar_overflow_padding_end_material = 2131361820;
			
			public const int abc_action_bar_overflow_padding_start_material = 2131361821;
			
			public const int abc_action_bar_progress_bar_size = 2131361803;
			
			public const int abc_action_bar_stacked_max_height = 2131361822;
			
			public const int abc_action_bar_stacked_tab_max_width = 2131361823;
			
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131361824;
			
			public const int abc_action_bar_subtitle_top_margin_material = 2131361825;
			
			public const int abc_action_button_min_height_material = 2131361826;
			
			public const int abc_action_button_min_width_material = 2131361827;
			
			public const int abc_action_button_min_width_overflow_material = 2131361828;
			
			public const int abc_alert_dialog_button_bar_height = 2131361801;
			
			public const int abc_button_inset_horizontal_material = 2131361829;
			
			public const int abc_button_inset_vertical_material = 2131361830;
			
			public const int abc_button_padding_horizontal_material = 2131361831;
			
			public const int abc_button_padding_vertical_material = 2131361832;
			
			public const int abc_cascading_menus_min_smallest_width = 2131361833;
			
			public const int abc_config_prefDialogWidth = 2131361806;
			
			public const int abc_control_corner_material = 2131361834;
			
			public const int abc_control_inset_material = 2131361835;
			
			public const int abc_control_padding_material = 2131361836;
			
			public const int abc_dialog_fixed_height_major = 2131361807;
			
			public const int abc_dialog_fixed_height_minor = 2131361808;
			
			public const int abc_dialog_fixed_width_major = 2131361809;
			
			public const int abc_dialog_fixed_width_minor = 2131361810;
			
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131361837;
			
			public const int abc_dialog_list_padding_top_no_title = 2131361838;
			
			public const int abc_dialog_min_width_major = 2131361811;
			
			public const int abc_dialog_min_width_minor = 2131361812;
			
			public const int abc_dialog_padding_material = 2131361839;
			
			public const int abc_dialog_padding_top_material = 2131361840;
			
			public const int abc_dialog_title_divider_material = 2131361841;
			
			public const int abc_disabled_alpha_material_dark = 2131361842;
			
			public const int abc_disabled_alpha_material_light = 2131361843;
			
			public const int abc_dropdownitem_icon_width = 2131361844;
			
			public const int abc_dropdownitem_text_padding_left = 2131361845;
			
			public const int abc_dropdownitem_text_padding_right = 2131361846;
			
			public const int abc_edit_text_inset_bottom_material = 2131361847;
			
			public const int abc_edit_text_inset_horizontal_material = 2131361848;
			
			public const int abc_edit_text_inset_top_material = 2131361849;
			
			public const int abc_floating_window_z = 2131361850;
			
			public const int abc_list_item_padding_horizontal_material = 2131361851;
			
			public const int abc_panel_menu_list_width = 2131361852;
			
			public const int abc_progress_bar_height_material = 2131361853;
			
			public const int abc_search_view_preferred_height = 2131361854;
			
			public const int abc_search_view_preferred_width = 2131361855;
			
			public const int abc_seekbar_track_background_height_material = 2131361856;
			
			public const int abc_seekbar_track_progress_height_material = 2131361857;
			
			public const int abc_select_dialog_padding_start_material = 2131361858;
			
			public const int abc_switch_padding = 2131361817;
			
			public const int abc_text_size_body_1_material = 2131361859;
			
			public const int abc_text_size_body_2_material = 2131361860;
			
			public const int abc_text_size_button_material = 2131361861;
			
			public const int abc_text_size_caption_material = 2131361862;
			
			public const int abc_text_size_display_1_material = 2131361863;
			
			public const int abc_text_size_display_2_material = 2131361864;
			
			public const int abc_text_size_display_3_material = 2131361865;
			
			public const int abc_text_size_display_4_material = 2131361866;
			
			public const int abc_text_size_headline_material = 2131361867;
			
			public const int abc_text_size_large_material = 2131361868;
			
			public const int abc_text_size_medium_material = 2131361869;
			
			public const int abc_text_size_menu_header_material = 2131361870;
			
			public const int abc_text_size_menu_material = 2131361871;
			
			public const int abc_text_size_small_material = 2131361872;
			
			public const int abc_text_size_subhead_material = 2131361873;
			
			public const int abc_text_size_subtitle_material_toolbar = 2131361804;
			
			public const int abc_text_size_title_material = 2131361874;
			
			public const int abc_text_size_title_material_toolbar = 2131361805;
			
			public const int cardview_compat_inset_shadow = 2131361798;
			
			public const int cardview_default_elevation = 2131361799;
			
			public const int cardview_default_radius = 2131361800;
			
			public const int compat_button_inset_horizontal_material = 2131361934;
			
			public const int compat_button_inset_vertical_material = 2131361935;
			
			public const int compat_button_padding_horizontal_material = 2131361936;
			
			public const int compat_button_padding_vertical_material = 2131361937;
			
			public const int compat_control_corner_material = 2131361938;
			
			public const int design_appbar_elevation = 2131361900;
			
			public const int design_bottom_navigation_active_item_max_width = 2131361901;
			
			public const int design_bottom_navigation_active_text_size = 2131361902;
			
			public const int design_bottom_navigation_elevation = 2131361903;
			
			public const int design_bottom_navigation_height = 2131361904;
			
			public const int design_bottom_navigation_item_max_width = 2131361905;
			
			public const int design_bottom_navigation_item_min_width = 2131361906;
			
			public const int design_bottom_navigation_margin = 2131361907;
			
			public const int design_bottom_navigation_shadow_height = 2131361908;
			
			public const int design_bottom_navigation_text_size = 2131361909;
			
			public const int design_bottom_sheet_modal_elevation = 2131361910;
			
			public const int design_bottom_sheet_peek_height_min = 2131361911;
			
			public const int design_fab_border_width = 2131361912;
			
			public const int design_fab_elevation = 2131361913;
			
			public const int design_fab_image_size = 2131361914;
			
			public const int design_fab_size_mini = 2131361915;
			
			public const int design_fab_size_normal = 2131361916;
			
			public const int design_fab_translation_z_pressed = 2131361917;
			
			public const int design_navigation_elevation = 2131361918;
			
			public const int design_navigation_icon_padding = 2131361919;
			
			public const int design_navigation_icon_size = 2131361920;
			
			public const int design_navigation_max_width = 2131361892;
			
			public const int design_navigation_padding_bottom = 2131361921;
			
			public const int design_navigation_separator_vertical_padding = 2131361922;
			
			public const int design_snackbar_action_inline_max_width = 2131361893;
			
			public const int design_snackbar_background_corner_radius = 2131361894;
			
			public const int design_snackbar_elevation = 2131361923;
			
			public const int design_snackbar_extra_spacing_horizontal = 2131361895;
			
			public const int design_snackbar_max_width = 2131361896;
			
			public const int design_snackbar_min_width = 2131361897;
			
			public const int design_snackbar_padding_horizontal = 2131361924;
			
			public const int design_snackbar_padding_vertical = 2131361925;
			
			public const int design_snackbar_padding_vertical_2lines = 2131361898;
			
			public const int design_snackbar_text_size = 2131361926;
			
			public const int design_tab_max_width = 2131361927;
			
			public const int design_tab_scrollable_min_width = 2131361899;
			
			public const int design_tab_text_size = 2131361928;
			
			public const int design_tab_text_size_2line = 2131361929;
			
			public const int disabled_alpha_material_dark = 2131361875;
			
			public const int disabled_alpha_material_light = 2131361876;
			
			public const int fastscroll_default_thickness = 2131361792;
			
			public const int fastscroll_margin = 2131361793;
			
			public const int fastscroll_minimum_range = 2131361794;
			
			public const int highlight_alpha_material_colored = 2131361877;
			
			public const int highlight_alpha_material_dark = 2131361878;
			
			public const int highlight_alpha_material_light = 2131361879;
			
			public const int hint_alpha_material_dark = 2131361880;
			
			public const int hint_alpha_material_light = 2131361881;
			
			public const int hint_pressed_alpha_material_dark = 2131361882;
			
			public const int hint_pressed_alpha_material_light = 2131361883;
			
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131361795;
			
			public const int item_touch_helper_swipe_escape_max_velocity = 2131361796;
			
			public const int item_touch_helper_swipe_escape_velocity = 2131361797;
			
			public const int notification_action_icon_size = 2131361939;
			
			public const int notification_action_text_size = 2131361940;
			
			public const int notification_big_circle_margin = 2131361941;
			
			public const int notification_content_margin_start = 2131361931;
			
			public const int notification_large_icon_height = 2131361942;
			
			public const int notification_large_icon_width = 2131361943;
			
			public const int notification_main_column_padding_top = 2131361932;
			
			public const int notification_media_narrow_margin = 2131361933;
			
			public const int notification_right_icon_size = 2131361944;
			
			public const int notification_right_side_padding_top = 2131361930;
			
			public const int notification_small_icon_background_padding = 2131361945;
			
			public const int notification_small_icon_size_as_large = 2131361946;
			
			public const int notification_subtext_size = 2131361947;
			
			public const int notification_top_pad = 2131361948;
			
			public const int notification_top_pad_large_text = 2131361949;
			
			public const int scale_10dp = 2131361959;
			
			public const int scale_11dp = 2131361960;
			
			public const int scale_12dp = 2131361961;
			
			public const int scale_13dp = 2131361962;
			
			public const int scale_14dp = 2131361963;
			
			public const int scale_15dp = 2131361964;
			
			public const int scale_16dp = 2131361965;
			
			public const int scale_17dp = 2131361966;
			
			public const int scale_18dp = 2131361967;
			
			public const int scale_19dp = 2131361968;
			
			public const int scale_1dp = 2131361950;
			
			public const int scale_20dp = 2131361969;
			
			public const int scale_21dp = 2131361970;
			
			public const int scale_22dp = 2131361971;
			
			public const int scale_23dp = 2131361972;
			
			public const int scale_24dp = 2131361973;
			
			public const int scale_25dp = 2131361974;
			
			public const int scale_26dp = 2131361975;
			
			public const int scale_27dp = 2131361976;
			
			public const int scale_28dp = 2131361977;
			
			public const int scale_29dp = 2131361978;
			
			public const int scale_2dp = 2131361951;
			
			public const int scale_30dp = 2131361979;
			
			public const int scale_31dp = 2131361980;
			
			public const int scale_32dp = 2131361981;
			
			public const int scale_33dp = 2131361982;
			
			public const int scale_34dp = 2131361983;
			
			public const int scale_35dp = 2131361984;
			
			public const int scale_36dp = 2131361985;
			
			public const int scale_37dp = 2131361986;
			
			public const int scale_38dp = 2131361987;
			
			public const int scale_39dp = 2131361988;
			
			public const int scale_3dp = 2131361952;
			
			public const int scale_40dp = 2131361989;
			
			public const int scale_41dp = 2131361990;
			
			public const int scale_42dp = 2131361991;
			
			public const int scale_43dp = 2131361992;
			
			public const int scale_44dp = 2131361993;
			
			public const int scale_45dp = 2131361994;
			
			public const int scale_46dp = 2131361995;
			
			public const int scale_47dp = 2131361996;
			
			public const int scale_48dp = 2131361997;
			
			public const int scale_49dp = 2131361998;
			
			public const int scale_4dp = 2131361953;
			
			public const int scale_50dp = 2131361999;
			
			public const int scale_5dp = 2131361954;
			
			public const int scale_6dp = 2131361955;
			
			public const int scale_7dp = 2131361956;
			
			public const int scale_8dp = 2131361957;
			
			public const int scale_9dp = 2131361958;
			
			public const int tooltip_corner_radius = 2131361884;
			
			public const int tooltip_horizontal_padding = 2131361885;
			
			public const int tooltip_margin = 2131361886;
			
			public const int tooltip_precise_anchor_extra_offset = 2131361887;
			
			public const int tooltip_precise_anchor_threshold = 2131361888;
			
			public const int tooltip_vertical_padding = 2131361889;
			
			public const int tooltip_y_offset_non_touch = 2131361890;
			
			public const int tooltip_y_offset_touch = 2131361891;
			
			public const int txt_10sp = 2131362009;
			
			public const int txt_11sp = 2131362010;
			
			public const int txt_12sp = 2131362011;
			
			public const int txt_13sp = 2131362012;
			
			public const int txt_14sp = 2131362013;
			
			public const int txt_15sp = 2131362014;
			
			public const int txt_16sp = 2131362015;
			
			public const int txt_17sp = 2131362016;
			
			public const int txt_18sp = 2131362017;
			
			public const int txt_19sp = 2131362018;
			
			public const int txt_1sp = 2131362000;
			
			public const int txt_20sp = 2131362019;
			
			public const int txt_21sp = 2131362020;
			
			public const int txt_22sp = 2131362021;
			
			public const int txt_23sp = 2131362022;
			
			public const int txt_24sp = 2131362023;
			
			public const int txt_25sp = 2131362024;
			
			public const int txt_26sp = 2131362025;
			
			public const int txt_27sp = 2131362026;
			
			public const int txt_28sp = 2131362027;
			
			public const int txt_29sp = 2131362028;
			
			public const int txt_2sp = 2131362001;
			
			public const int txt_30sp = 2131362029;
			
			public const int txt_31sp = 2131362030;
			
			public const int txt_32sp = 2131362031;
			
			public const int txt_33sp = 2131362032;
			
			public const int txt_34sp = 2131362033;
			
			public const int txt_35sp = 2131362034;
			
			public const int txt_36sp = 2131362035;
			
			public const int txt_37sp = 2131362036;
			
			public const int txt_38sp = 2131362037;
			
			public const int txt_39sp = 2131362038;
			
			public const int txt_3sp = 2131362002;
			
			public const int txt_40sp = 2131362039;
			
			public const int txt_41sp = 2131362040;
			
			public const int txt_42sp = 2131362041;
			
			public const int txt_43sp = 2131362042;
			
			public const int txt_44sp = 2131362043;
			
			public const int txt_45sp = 2131362044;
			
			public const int txt_46sp = 2131362045;
			
			public const int txt_47sp = 2131362046;
			
			public const int txt_48sp = 2131362047;
			
			public const int txt_49sp = 2131362048;
			
			public const int txt_4sp = 2131362003;
			
			public const int txt_50sp = 2131362049;
			
			public const int txt_5sp = 2131362004;
			
			public const int txt_6sp = 2131362005;
			
			public const int txt_7sp = 2131362006;
			
			public const int txt_8sp = 2131362007;
			
			public const int txt_9sp = 2131362008;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public partial class Drawable
		{
			
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
			
			public const int abc_action_bar_item_background_material = 2130837505;
			
			public const int abc_btn_borderless_material = 2130837506;
			
			public const int abc_btn_check_material = 2130837507;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
			
			public const int abc_btn_colored_material = 2130837510;
			
			public const int abc_btn_default_mtrl_shape = 2130837511;
			
			public const int abc_btn_radio_material = 2130837512;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;
			
			public const int abc_cab_background_internal_bg = 2130837517;
			
			public const int abc_cab_background_top_material = 2130837518;
			
			public const int abc_cab_background_top_mtrl_alpha = 2130837519;
			
			public const int abc_control_background_material = 2130837520;
			
			public const int abc_dialog_material_background = 2130837521;
			
			public const int abc_edit_text_material = 2130837522;
			
			public const int abc_ic_ab_back_material = 2130837523;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;
			
			public const int abc_ic_clear_material = 2130837525;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;
			
			public const int abc_ic_go_search_api_material = 2130837527;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;
			
			public const int abc_ic_menu_overflow_material = 2130837530;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2130837533;
			
			public const int abc_ic_search_api_material = 2130837534;
			
			public const int abc_ic_star_black_16dp = 2130837535;
			
			public const int abc_ic_star_black_36dp = 2130837536;
			
			public const int abc_ic_star_black_48dp = 2130837537;
			
			public const int abc_ic_star_half_black_16dp = 2130837538;
			
			public const int abc_ic_star_half_black_36dp = 2130837539;
			
			public const int abc_ic_star_half_black_48dp = 2130837540;
			
			public const int abc_ic_voice_search_api_material = 2130837541;
			
			public const int abc_item_background_holo_dark = 2130837542;
			
			public const int abc_item_background_holo_light = 2130837543;
			
			public const int abc_list_divider_mtrl_alpha = 2130837544;
			
			public const int abc_list_focused_holo = 2130837545;
			
			public const int abc_list_longpressed_holo = 2130837546;
			
			public const int abc_list_pressed_holo_dark = 2130837547;
			
			public const int abc_list_pressed_holo_light = 2130837548;
			
			public const int abc_list_selector_background_transition_holo_dark = 2130837549;
			
			public const int abc_list_selector_background_transition_holo_light = 2130837550;
			
			public const int abc_list_selector_disabled_holo_dark = 2130837551;
			
			public const int abc_list_selector_disabled_holo_light = 2130837552;
			
			public const int abc_list_selector_holo_dark = 2130837553;
			
			public const int abc_list_selector_holo_light = 2130837554;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837555;
			
			public const int abc_popup_background_mtrl_mult = 2130837556;
			
			public const int abc_ratingbar_indicator_material = 2130837557;
			
			public const int abc_ratingbar_material = 2130837558;
			
			public const int abc_ratingbar_small_material = 2130837559;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837560;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837561;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837562;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2130837563;
			
			public const int abc_scrubber_track_mtrl_alpha = 2130837564;
			
			public const int abc_seekbar_thumb_material = 2130837565;
			
			public const int abc_seekbar_tick_mark_material = 2130837566;
			
			public const int abc_seekbar_track_material = 2130837567;
			
			public const int abc_spinner_mtrl_am_alpha = 2130837568;
			
			public const int abc_spinner_textfield_background_material = 2130837569;
			
			public const int abc_switch_thumb_material = 2130837570;
			
			public const int abc_switch_track_mtrl_alpha = 2130837571;
			
			public const int abc_tab_indicator_material = 2130837572;
			
			public const int abc_tab_indicator_mtrl_alpha = 2130837573;
			
			public const int abc_text_cursor_material = 2130837574;
			
			public const int abc_text_select_handle_left_mtrl_dark = 2130837575;
			
			public const int abc_text_select_handle_left_mtrl_light = 2130837576;
			
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837577;
			
			public const int abc_text_select_handle_middle_mtrl_light = 2130837578;
			
			public const int abc_text_select_handle_right_mtrl_dark = 2130837579;
			
			public const int abc_text_select_handle_right_mtrl_light = 2130837580;
			
			public const int abc_textfield_activated_mtrl_alpha = 2130837581;
			
			public const int abc_textfield_default_mtrl_alpha = 2130837582;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837583;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2130837584;
			
			public const int abc_textfield_search_material = 2130837585;
			
			public const int abc_vector_test = 2130837586;
			
			public const int activated_background = 2130837587;
			
			public const int avd_hide_password = 2130837588;
			
			public const int avd_hide_password_1 = 2130837661;
			
			public const int avd_hide_password_2 = 2130837662;
			
			public const int avd_hide_password_3 = 2130837663;
			
			public const int avd_show_password = 2130837589;
			
			public const int avd_show_password_1 = 2130837664;
			
			public const int avd_show_password_2 = 2130837665;
			
			public const int avd_show_password_3 = 2130837666;
			
			public const int ba_button_off = 2130837667;
			
			public const int ba_button_on = 2130837668;
			
			public const int background = 2130837590;
			
			public const int btn_corner = 2130837591;
			
			public const int cardview_label1 = 2130837592;
			
			public const int design_bottom_navigation_item_background = 2130837593;
			
			public const int design_fab_background = 2130837594;
			
			public const int design_ic_visibility = 2130837595;
			
			public const int design_ic_visibility_off = 2130837596;
			
			public const int design_password_eye = 2130837597;
			
			public const int design_snackbar_background = 2130837598;
			
			public const int docicon = 2130837669;
			
			public const int drawer_logo = 2130837599;
			
			public const int et_corner = 2130837600;
			
			public const int gradient_spinner = 2130837601;
			
			public const int group_deselect = 2130837602;
			
			public const int ic_admin_deselect = 2130837603;
			
			public const int ic_admin_select = 2130837604;
			
			public const int ic_cart = 2130837605;
			
			public const int ic_cart_dis = 2130837606;
			
			public const int ic_chat_s = 2130837607;
			
			public const int ic_check = 2130837608;
			
			public const int ic_delete = 2130837609;
			
			public const int ic_doc = 2130837610;
			
			public const int ic_download = 2130837611;
			
			public const int ic_download_white = 2130837612;
			
			public const int ic_drop_down = 2130837613;
			
			public const int ic_errorstatus = 2130837614;
			
			public const int ic_file = 2130837615;
			
			public const int ic_filter = 2130837616;
			
			public const int ic_img = 2130837617;
			
			public const int ic_jpg = 2130837618;
			
			public const int ic_launcher = 2130837619;
			
			public const int ic_lock = 2130837620;
			
			public const int ic_logo = 2130837621;
			
			public const int ic_logout_d = 2130837622;
			
			public const int ic_mail = 2130837623;
			
			public const int ic_mentor = 2130837624;
			
			public const int ic_menu = 2130837625;
			
			public const int ic_pdf = 2130837626;
			
			public const int ic_send = 2130837627;
			
			public const int ic_successstatus = 2130837628;
			
			public const int ic_user = 2130837629;
			
			public const int ic_xlsx = 2130837630;
			
			public const int Icon = 2130837631;
			
			public const int imageicon = 2130837670;
			
			public const int leftcorner = 2130837632;
			
			public const int linear_bg = 2130837633;
			
			public const int navigation_empty_icon = 2130837634;
			
			public const int notification_action_background = 2130837635;
			
			public const int notification_bg = 2130837636;
			
			public const int notification_bg_low = 2130837637;
			
			public const int notification_bg_low_normal = 2130837638;
			
			public const int notification_bg_low_pressed = 2130837639;
			
			public const int notification_bg_normal = 2130837640;
			
			public const int notification_bg_normal_pressed = 2130837641;
			
			public const int notification_icon_background = 2130837642;
			
			public const int notification_template_icon_bg = 2130837659;
			
			public const int notification_template_icon_low_bg = 2130837660;
			
			public const int notification_tile_bg = 2130837643;
			
			public const int notify_panel_notification_icon_bg = 2130837644;
			
			public const int password = 2130837645;
			
			public const int pdficon = 2130837671;
			
			public const int popup_background = 2130837646;
			
			public const int popup_textcolor = 2130837647;
			
			public const int rightcorner = 2130837648;
			
			public const int round_background = 2130837649;
			
			public const int round_background_drawer = 2130837650;
			
			public const int rounded_bg = 2130837651;
			
			public const int rounded_bg_blue = 2130837652;
			
			public const int roundedbg = 2130837653;
			
			public const int roundedbgdark = 2130837654;
			
			public const int spinner_background = 2130837655;
			
			public const int splash = 2130837656;
			
			public const int tooltip_frame_dark = 2130837657;
			
			public const int tooltip_frame_light = 2130837658;
			
			public const int xlsicon = 2130837672;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			public const int buy_sell = 2131492864;
			
			public const int buysell_left_pp_image = 2131492865;
			
			public const int buysell_left_pp_text = 2131492866;
			
			public const int buysell_left_pp_text_frame = 2131492867;
			
			public const int buysell_right_pp_image = 2131492868;
			
			public const int buysell_right_pp_text = 2131492869;
			
			public const int buysell_right_pp_text_frame = 2131492870;
			
			public const int cancel = 2131492871;
			
			public const int chat_message_file_right = 2131492872;
			
			public const int content_frame = 2131492873;
			
			public const int currency_pair = 2131492874;
			
			public const int delete_image = 2131492875;
			
			public const int download_buy_sell_left = 2131492876;
			
			public const int download_buy_sell_right = 2131492877;
			
			public const int drawer_layout = 2131492878;
			
			public const int end_price = 2131492879;
			
			public const int extension_file_left = 2131492880;
			
			public const int extension_file_right = 2131492881;
			
			public const int extension_image_left = 2131492882;
			
			public const int extension_image_right = 2131492883;
			
			public const int file_left_pp_image = 2131492884;
			
			public const int file_left_pp_text = 2131492885;
			
			public const int file_left_pp_text_frame = 2131492886;
			
			public const int file_right_pp_image = 2131492887;
			
			public const int file_right_pp_text = 2131492888;
			
			public const int file_right_pp_text_frame = 2131492889;
			
			public const int fileSecond = 2131492890;
			
			public const int framelayout = 2131492891;
			
			public const int image_left_pp_image = 2131492892;
			
			public const int image_left_pp_text = 2131492893;
			
			public const int image_left_pp_text_frame = 2131492894;
			
			public const int image_right_pp_image = 2131492895;
			
			public const int image_right_pp_text = 2131492896;
			
			public const int image_right_pp_text_frame = 2131492897;
			
			public const int iv_buysell_left = 2131492898;
			
			public const int iv_buysell_rightt = 2131492899;
			
			public const int ivBuySell = 2131492900;
			
			public const int llBottomView = 2131492901;
			
			public const int llBuySell = 2131492902;
			
			public const int llChatDisable = 2131492903;
			
			public const int login = 2131492904;
			
			public const int member_list = 2131492905;
			
			public const int mentor_list = 2131492906;
			
			public const int menu_filter_chat = 2131492907;
			
			public const int message_buy_sell = 2131492908;
			
			public const int messageTV = 2131492909;
			
			public const int name_user = 2131492910;
			
			public const int nav_help = 2131492911;
			
			public const int nav_host_fragment = 2131492912;
			
			public const int nav_logout = 2131492913;
			
			public const int navigation_help = 2131492914;
			
			public const int navigation_view = 2131492915;
			
			public const int noRecordFoundBuySell = 2131492916;
			
			public const int password = 2131492917;
			
			public const int photoFirst = 2131492918;
			
			public const int popup_item_all = 2131492919;
			
			public const int popup_item_buy_sell = 2131492920;
			
			public const int reciver_left_pp_image = 2131492921;
			
			public const int reciver_left_pp_text = 2131492922;
			
			public const int reciver_left_pp_text_frame = 2131492923;
			
			public const int recycler_view2 = 2131492924;
			
			public const int room_list = 2131492925;
			
			public const int sender_right_pp_image = 2131492926;
			
			public const int sender_right_pp_text = 2131492927;
			
			public const int sender_right_pp_text_frame = 2131492928;
			
			public const int sendThird = 2131492929;
			
			public const int start_price = 2131492930;
			
			public const int submit = 2131492931;
			
			public const int toolbar = 2131492932;
			
			public const int toolbar_chatroom = 2131492933;
			
			public const int tv_receiver_text_mes = 2131492934;
			
			public const int tv_sender_text_mes = 2131492935;
			
			public const int upload_image = 2131492936;
			
			public const int user_type = 2131492937;
			
			public const int userimage = 2131492938;
			
			public const int username = 2131492939;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			public const int activity_main = 2130903040;
			
			public const int buy_sale_reciever = 2130903041;
			
			public const int buy_sale_sender = 2130903042;
			
			public const int buy_sell_view = 2130903043;
			
			public const int downloaded_file_view = 2130903044;
			
			public const int file_message_left_row_item = 2130903045;
			
			public const int file_message_right_row_item = 2130903046;
			
			public const int fragment_chatroom_view = 2130903047;
			
			public const int help_feedback_view = 2130903048;
			
			public const int image_message_left = 2130903049;
			
			public const int image_message_right = 2130903050;
			
			public const int image_reciver = 2130903051;
			
			public const int image_sender = 2130903052;
			
			public const int item_member = 2130903053;
			
			public const int item_mentor = 2130903054;
			
			public const int item_room = 2130903055;
			
			public const int layout_buysell_message_left_item = 2130903056;
			
			public const int layout_buysell_message_right_item = 2130903057;
			
			public const int login_view = 2130903058;
			
			public const int mentor_list_view = 2130903059;
			
			public const int menu_fragment = 2130903060;
			
			public const int messagetyperec = 2130903061;
			
			public const int messagetypesent = 2130903062;
			
			public const int nav_header = 2130903063;
			
			public const int popup_menu_dashboard_chat = 2130903064;
			
			public const int text_messagent = 2130903065;
			
			public const int text_messagerecive = 2130903066;
			
			public const int text_reciever_row_item = 2130903067;
			
			public const int text_sender_row_item = 2130903068;
			
			public const int time_layout = 2130903069;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Menu
		{
			
			public const int drawer_menu = 2131558400;
			
			public const int menu_dashboard_chat = 2131558401;
			
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
		}
		
		public partial class Style
		{
			
			public const int AlertDialogCustom = 2131623936;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Xml
		{
			
			public const int provider_paths = 2131034112;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
