'use strict';
// Stand-in for the card game's socket.io game server.
//
// It plays no game rules. Every event the client emits is a request number
// from the protocol table (001_Assets/Resources/Protocol.json, the same file
// NetServiceMgr loads); the server answers with the matching _RET event
// (request number + 1) carrying the answer stored under the request's name in
// answers.json.
//
// Requests arrive as {body: ENC}, {data: ENC}, a bare ENC string, a plain
// object or nothing (ENC = AxisCrypt text); they are decrypted where
// encrypted, only to fill "$req.NAME" placeholders.
//
// answers.json, keyed by request name (e.g. "C_LOGON_AUTH" is answered as
// "C_LOGON_AUTH_RET"):
//   - the object is sent as it is, with "ret": 1 added when it has no "ret";
//     "ret": null sends no "ret" at all (for handlers that treat a present
//     "ret" as an error).
//   - "body": {...} is sent encrypted as body (for handlers that call
//     JsonDecrypt); the outer "ret" then copies body.ret.
//   - "$req.NAME" is replaced by the request's field NAME, "$now" by the
//     current time in Unix seconds ("$now-3600": an hour before).
//   - a request with no entry is answered {"ret": 1}.
//   - after a C_RESTORE_USER answered ret 1, C_LOGON_AUTH's body takes the
//     fields of that answer's body (the loaded account's pubid and pubpass).
//
// Settings: GAME_SERVER_PORT (default 8880), GAME_SERVER_ANSWERS (another
// answers file or files, separated by ':', whose entries take the place of answers.json's, e.g.
// answers-newplayer.json), GAME_SERVER_LOG=1 (log each request).

const fs = require('fs');
const http = require('http');
const path = require('path');
const crypto = require('crypto');
const { Server } = require('socket.io');

const PROTOCOL_FILE = path.join(__dirname, '..', '..', '001_Assets', 'Resources', 'Protocol.json');
const ANSWERS_FILE = path.join(__dirname, 'answers.json');
const MORE_ANSWERS_FILES = process.env.GAME_SERVER_ANSWERS ? process.env.GAME_SERVER_ANSWERS.split(path.delimiter) : [];
const HOST = '127.0.0.1';
const PORT = parseInt(process.env.GAME_SERVER_PORT || '8880', 10);
const LOG = process.env.GAME_SERVER_LOG === '1';

// ---- AxisCrypt: the same scheme as NetCrypt.AxisCrypt (AxisCrypt.cs) ----
// AES-256-CBC, PKCS7, UTF-8 text, Base64; key = SHA256(pass), iv = MD5(pass).
const PASSPHRASE = 'AxisSocket-NetCrypt-2015';
const KEY = crypto.createHash('sha256').update(PASSPHRASE, 'utf8').digest();
const IV = crypto.createHash('md5').update(PASSPHRASE, 'utf8').digest();

function encrypt(text) {
	if (!text) return '';
	const c = crypto.createCipheriv('aes-256-cbc', KEY, IV);
	return Buffer.concat([c.update(text, 'utf8'), c.final()]).toString('base64');
}

function decrypt(text) {
	if (!text) return '';
	const d = crypto.createDecipheriv('aes-256-cbc', KEY, IV);
	return Buffer.concat([d.update(Buffer.from(text, 'base64')), d.final()]).toString('utf8');
}

// ---- tables ----
const protocol = JSON.parse(fs.readFileSync(PROTOCOL_FILE, 'utf8'));
const answers = Object.assign(JSON.parse(fs.readFileSync(ANSWERS_FILE, 'utf8')),
	...MORE_ANSWERS_FILES.map(f => JSON.parse(fs.readFileSync(path.resolve(__dirname, f), 'utf8'))));

const nameByNumber = {};
for (const name of Object.keys(protocol)) {
	if (name === 'version') continue;
	nameByNumber[String(protocol[name])] = name;
}

for (const name of Object.keys(answers)) {
	if (!(name in protocol) || !((name + '_RET') in protocol)) {
		console.error('answers.json: ' + name + ' is no request of the protocol table');
		process.exit(1);
	}
	// NetServiceMgr.ProcData reads "ret" whenever the text "ret" occurs in an answer
	const rest = Object.assign({}, answers[name]);
	if (rest.ret === null) {
		delete rest.ret;
		if (JSON.stringify(rest).includes('ret')) {
			console.error('answers.json: ' + name + ' has no "ret" but its text contains "ret"');
			process.exit(1);
		}
	}
}

// ---- requests ----
function parseText(text) {
	try {
		const v = JSON.parse(text);
		return v !== null && typeof v === 'object' ? v : {};
	} catch (e) {
		return {};
	}
}

// AxisCrypt text of a JSON object -> that object, else null
function openEncrypted(text) {
	try {
		const v = JSON.parse(decrypt(text));
		return v !== null && typeof v === 'object' && !Array.isArray(v) ? v : null;
	} catch (e) {
		return null;
	}
}

function readRequest(args) {
	const arg = args.length > 0 ? args[0] : undefined;
	if (typeof arg === 'string') return openEncrypted(arg) || parseText(arg);
	if (arg === null || typeof arg !== 'object') return {};
	// {body: ENC} and {data: ENC}: the encrypted fields are opened in place
	const req = {};
	for (const k of Object.keys(arg)) {
		const opened = typeof arg[k] === 'string' ? openEncrypted(arg[k]) : null;
		if (opened) Object.assign(req, opened);
		else req[k] = arg[k];
	}
	return req;
}

// ---- answers ----
function fill(value, req) {
	if (Array.isArray(value)) return value.map((v) => fill(v, req));
	if (value !== null && typeof value === 'object') {
		const out = {};
		for (const k of Object.keys(value)) out[k] = fill(value[k], req);
		return out;
	}
	if (typeof value === 'string' && value.startsWith('$now')) return Math.floor(Date.now() / 1000) + Number(value.slice(4) || 0);
	if (typeof value === 'string' && value.startsWith('$req.')) {
		const v = req[value.slice(5)];
		return v === undefined ? null : v;
	}
	return value;
}

// The account that C_RESTORE_USER loaded (its answer's body): the log-ons after it answer as that account.
let restored = null;

function makeAnswer(name, req) {
	const entry = fill(name in answers ? answers[name] : {}, req);
	if (name === 'C_RESTORE_USER' && entry.body && entry.body.ret === 1) restored = entry.body;
	if (name === 'C_LOGON_AUTH' && restored && entry.body && entry.body.ret === 1) Object.assign(entry.body, restored);
	const out = {};
	let ret = 1;
	if (entry.body !== null && typeof entry.body === 'object') {
		if ('ret' in entry.body) ret = entry.body.ret;
	}
	if ('ret' in entry) ret = entry.ret;
	if (ret !== null) out.ret = ret;
	for (const k of Object.keys(entry)) {
		if (k === 'ret') continue;
		if (k === 'body' && entry.body !== null && typeof entry.body === 'object') {
			out.body = encrypt(JSON.stringify(entry.body));
		} else {
			out[k] = entry[k];
		}
	}
	return out;
}

// ---- server ----
const httpServer = http.createServer();
const io = new Server(httpServer, {
	cors: { origin: '*' },
	// the client may use the old Engine.IO protocol (v3)
	allowEIO3: true,
});

io.on('connection', (socket) => {
	if (LOG) console.log('connect ' + socket.id);
	socket.onAny((event, ...args) => {
		const name = nameByNumber[String(event)];
		if (!name || name.endsWith('_RET') || !((name + '_RET') in protocol)) {
			if (LOG) console.log('ignored event ' + event);
			return;
		}
		// an acknowledgement callback, if any, is not part of the protocol
		if (args.length > 0 && typeof args[args.length - 1] === 'function') args.pop();
		const req = readRequest(args);
		const answer = makeAnswer(name, req);
		if (LOG) console.log(name + ' ' + JSON.stringify(req) + ' -> ' + name + '_RET ' + JSON.stringify(answer));
		socket.emit(String(protocol[name + '_RET']), answer);
	});
	socket.on('disconnect', () => {
		if (LOG) console.log('disconnect ' + socket.id);
	});
});

httpServer.on('error', (err) => {
	console.error('gameserver: ' + err.message);
	process.exit(1);
});

httpServer.listen(PORT, HOST, () => {
	console.log('gameserver listening on ' + HOST + ':' + httpServer.address().port);
});

function stop() {
	io.close();
	httpServer.close(() => process.exit(0));
	setTimeout(() => process.exit(0), 1000).unref();
}
process.on('SIGINT', stop);
process.on('SIGTERM', stop);
