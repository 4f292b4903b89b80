// Stand-in for the chat client's servers (REST API, socket.io server, uploaded files and profile
// pictures), which can't be had here. It is reached as the app's HTTP proxy: it answers whatever host
// a request names and routes by path. Seed data comes from seed.json; messages are kept in memory and
// uploads in a temporary folder. Only socket.io's polling transport is offered. https comes through
// CONNECT and is answered under the certificate that run.sh made.
'use strict';
const http = require('http');
const fs = require('fs');
const os = require('os');
const path = require('path');
const tls = require('tls');

const uploads = fs.mkdtempSync(path.join(os.tmpdir(), 'chat-uploads-'));
let db;

function reset() {
  db = JSON.parse(fs.readFileSync(path.join(__dirname, 'seed.json'), 'utf8'));
  db.lastSeen = [];
}
reset();

const user = id => db.users.find(u => u.user_id === String(id));
const adminId = u => u.user_id.replace('mentor_', '');
const subscription = (mentorId, userId) =>
  db.subscriptions.find(s => String(s.mentor_id) === String(mentorId) && String(s.user_id) === String(userId));
const profile = u => ({ user_id: u.user_id, username: u.username, email: u.email, firstname: u.firstname, lastname: u.lastname, image: u.image });

function login(body) {
  const u = db.users.find(x => (x.username === body.username || x.email === body.username) && x.type === body.type);
  if (!u || u.password !== body.password) return { code: 401, msg: 'Invalid username or password.' };
  return { code: 200, msg: 'Login successful.', data: { profile_details: profile(u) },
    android_version: db.android_version, ios_version: db.ios_version, is_mandetory: db.is_mandetory };
}

// A user's mentors with a running subscription; a mentor's list is itself.
function mentors(userId, userType) {
  const list = db.users.filter(u => u.type === 'mentor').filter(m => userType === 'mentor'
    ? adminId(m) === userId : (subscription(adminId(m), userId) || {}).status === 1);
  return { code: 200, data: list.map(m => ({ admin_id: adminId(m), username: m.username, email: m.email,
    firstname: m.firstname, lastname: m.lastname, status: 1 })) };
}

function membersAndRooms(mentorId, userId) {
  const own = subscription(mentorId, userId) || { status: 1, private_status: 1, buysell_status: 1 };
  const subscribed = db.subscriptions.filter(s => String(s.mentor_id) === mentorId);
  const members = subscribed.filter(s => String(s.user_id) !== userId).map(s => Object.assign(profile(user(s.user_id)), {
    id: String(s.user_id), status: String(s.status), private_status: s.private_status, buysell_status: s.buysell_status,
    admin_id: mentorId, user_type: 'user' }));
  const senders = subscribed.map(s => user(s.user_id)).concat(db.users.filter(u => u.type === 'mentor' && adminId(u) === mentorId));
  return { code: 200, data: { chat_status: own.status, private_status: own.private_status, buysell_status: own.buysell_status,
    MembersList: members,
    ChatRoomsList: db.rooms.filter(r => r.admin_id === mentorId),
    member_mapping: senders.map(u => ({ id: u.user_id, username: u.username, image: u.image })) } };
}

// The 50 newest messages after skipping `skip` newest, oldest first; code 400 when none remain.
function messages(body) {
  const inChat = m => m.type === body.type && (body.type === 'Group' ? m.id === body.id
    : (m.sent_by === body.user_id && m.id === body.id) || (m.sent_by === body.id && m.id === body.user_id));
  const all = db.messages.filter(m => inChat(m) && (body.message_type !== 'buysell' || m.message_type === 'buysell'));
  const page = all.slice(Math.max(0, all.length - body.skip - 50), Math.max(0, all.length - body.skip));
  return page.length ? { code: 200, data: page } : { code: 400, msg: 'No messages found.' };
}

// Keeps the multipart part named "file" under a new name that keeps its extension.
function upload(req, raw) {
  const boundary = '--' + /boundary="?([^";]+)"?/.exec(req.headers['content-type'])[1];
  for (const part of raw.toString('latin1').split(boundary)) {
    const head = part.slice(0, part.indexOf('\r\n\r\n'));
    const name = /filename="?([^";\r\n]+)"?/.exec(head);
    if (!/name="?file"?/.test(head) || !name) continue;
    const stored = Date.now() + '-' + path.basename(name[1]);
    fs.writeFileSync(path.join(uploads, stored), Buffer.from(part.slice(head.length + 4, part.length - 2), 'latin1'));
    return { code: 200, uploadDir: 'uploads/' + stored };
  }
  return { code: 400, msg: 'No file given.' };
}

const types = { '.png': 'image/png', '.jpg': 'image/jpeg', '.jpeg': 'image/jpeg', '.pdf': 'application/pdf' };

function file(res, name) {
  const found = [path.join(uploads, name), path.join(__dirname, 'files', name)].find(f => fs.existsSync(f));
  if (!found) return send(res, 404, { code: 404, msg: 'Not found.' });
  res.writeHead(200, { 'Content-Type': types[path.extname(name).toLowerCase()] || 'application/octet-stream' });
  res.end(fs.readFileSync(found));
}

function send(res, status, body) {
  res.writeHead(status, { 'Content-Type': 'application/json' });
  res.end(JSON.stringify(body));
}

const server = http.createServer((req, res) => {
  const chunks = [];
  req.on('data', c => chunks.push(c));
  req.on('end', () => {
    const raw = Buffer.concat(chunks);
    const body = req.headers['content-type'] === 'application/json' || /^\s*\{/.test(raw) ? JSON.parse(raw.toString() || '{}') : {};
    const p = req.url.split('?')[0].split('/').map(decodeURIComponent);
    const route = req.method + ' /' + p[1] + '/' + (p[2] || '');
    try {
      if (route === 'POST /api/login') send(res, 200, login(body));
      else if (route === 'GET /api/getmentorsbyuserid-web') send(res, 200, mentors(p[3], p[4]));
      else if (route === 'GET /api/get-user-rooms-by-mentorid-web') send(res, 200, membersAndRooms(p[3], p[4]));
      else if (route === 'POST /user/get-messages-v1') send(res, 200, messages(body));
      else if (route === 'POST /user/file-upload') send(res, 200, upload(req, raw));
      else if (req.method === 'GET' && (p[1] === 'uploads' || p[1] === 'images')) file(res, path.basename(p[2] || ''));
      else if (route === 'POST /admin/subscription') send(res, 200, changeSubscription(body));
      else if (route === 'POST /admin/group') send(res, 200, changeGroup(body));
      else if (route === 'POST /admin/version') send(res, 200, Object.assign(db, body) && { code: 200 });
      else if (route === 'POST /admin/reset') send(res, 200, reset() || { code: 200 });
      else if (route === 'GET /admin/last-seen') send(res, 200, { code: 200, data: db.lastSeen });
      else send(res, 404, { code: 404, msg: 'Not found.' });
    } catch (e) {
      send(res, 500, { code: 500, msg: String(e) });
    }
  });
});

// https requests come as CONNECT tunnels: each is answered with TLS under the certificate that run.sh
// made (its key and certificate files are the two arguments), then served as any other request.
const tlsContext = process.argv[3] && tls.createSecureContext({ key: fs.readFileSync(process.argv[2]), cert: fs.readFileSync(process.argv[3]) });
server.on('connect', (req, socket) => {
  socket.write('HTTP/1.1 200 Connection Established\r\n\r\n');
  server.emit('connection', new tls.TLSSocket(socket, { isServer: true, secureContext: tlsContext }));
});

const io = require('socket.io')(server, { transports: ['polling'] });
// Requests come in proxy form (an absolute url); socket.io routes by path alone.
server.prependListener('request', req => { req.url = req.url.replace(/^[a-z]+:\/\/[^/]+/i, ''); });

function changeSubscription(body) {
  let s = subscription(body.mentor_id, body.user_id);
  if (!s) db.subscriptions.push(s = { mentor_id: Number(body.mentor_id), user_id: Number(body.user_id) });
  for (const key of ['status', 'private_status', 'buysell_status']) s[key] = Number(body[key]);
  io.emit('user-subscription-changed-server', [{ mentor_id: Number(s.mentor_id), user_id: Number(s.user_id),
    status: s.status, private_status: s.private_status, buysell_status: s.buysell_status }]);
  return { code: 200 };
}

function changeGroup(body) {
  const room = db.rooms.find(r => r.room_id === String(body.room_id));
  room.status = String(body.status);
  io.emit('group-status-changed-server', { mentor_id: Number(room.admin_id), room_id: Number(room.room_id), status: Number(body.status) });
  return { code: 200 };
}

io.on('connection', socket => {
  socket.on('subscribe-rooms', data => {
    socket.user = data.user_id;
    socket.join('user_' + data.user_id);
    const mentorIds = [].concat(data.mentors || [], data.mentor || []).map(String);
    db.rooms.filter(r => mentorIds.includes(r.admin_id)).forEach(r => socket.join('room_' + r.room_id));
    const online = Object.values(io.sockets.sockets).map(s => s.user).filter(u => (data.contacts || []).includes(u));
    socket.emit('online-users-mobile', online);
  });
  socket.on('send-message', data => {
    const message = Object.assign({}, data, { _id: String(db.messages.length + 1) });
    if (!message.sent_by) message.sent_by = socket.user;
    db.messages.push(message);
    const to = message.type === 'Group' ? io.to('room_' + message.id) : io.to('user_' + message.id).to('user_' + message.sent_by);
    to.emit('new-message', message);
  });
  socket.on('set-last-seen', data => db.lastSeen.push({ user_id: socket.user, id: data.id, type: data.type }));
});

server.listen(Number(process.env.CHAT_SERVER_PORT || 0), '127.0.0.1', () =>
  console.log('listening on port ' + server.address().port));
