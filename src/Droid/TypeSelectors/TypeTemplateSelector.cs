/*
 * Chooses a chat layout for each Messages item in an MvvmCross RecyclerView. SelectItemViewType
 * returns a layout resource id as the view type, and GetItemLayoutId hands back that same number,
 * so view type and layout are one value. The choice depends on message_type (buysell, image, any
 * other value, or null) and on whether sent_by equals the current user's id from the stored
 * profile JSON. MessageTypeSelector gives time_layout to every item.
 */
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

using System;
using System.Collections.Generic;
using QuanoDor.Models;

using MvvmCross.Platform;

using Android.Content;
using QuanoDor.Interfaces;
using Newtonsoft.Json.Linq;

namespace QuanoDor.Droid.TypeSelectors
{
    public class TypeTemplateSelector : MvxTemplateSelector<Messages>
    {
        private readonly Dictionary<Type, int> _typeMapping;
        public String MyId { get; set; }
        public int BaseItemId { get; set; }

        protected override int SelectItemViewType(Messages forItemObject)
        {
            // The profile JSON is parsed again for every item bound, and MyId is overwritten each
            // time.
            var resultsObject = JObject.Parse(Mvx.Resolve<ISharedPref>().GetString("UserProfileData"));

            MyId = (String)resultsObject["user_id"];
            // A null message_type falls through to the messagetypesent and messagetyperec layouts.
            if (forItemObject.message_type != null)
            {
                if (forItemObject.message_type.Equals("buysell"))
                {
                    // sent_by must be non-null here. For example, with user_id "42" in the profile
                    // and a buysell item whose sent_by is "42", this picks buy_sale_reciever.
                    if (forItemObject.sent_by.Equals(MyId))
                    {
                        return Resource.Layout.buy_sale_reciever;

                    }
                    else
                    {
                        return Resource.Layout.buy_sale_sender;
                    }
                }
                else if (forItemObject.message_type.Equals("image"))
                {
                    if (forItemObject.sent_by.Equals(MyId))
                    {
                        return Resource.Layout.image_reciver;

                    }
                    else
                    {
                        return Resource.Layout.image_sender;
                    }
                }
                else
                {
                    // Any other non-null message_type, including plain text, uses the text
                    // layouts.
                    if (forItemObject.sent_by.Equals(MyId))
                    {
                        return Resource.Layout.text_messagent;

                    }
                    else
                    {
                        return Resource.Layout.text_messagerecive;
                    }
                }

            }
            else
            {
                if (forItemObject.sent_by.Equals(MyId))
                {
                    return Resource.Layout.messagetypesent;

                }
                else
                {
                    return Resource.Layout.messagetyperec;
                }
            }


        }

        /// <summary>
        /// Returns the view type unchanged, because SelectItemViewType already returns a layout id.
        /// </summary>
        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }
    }

    public class MessageTypeSelector : MvxTemplateSelector<Messages>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(Messages messages)
        {
            return Resource.Layout.time_layout;
        }
    }
}
