#!/usr/bin/env bash
# Starts the chat server stand-in (server.js) on a free port, runs the command it is given with
# HTTP_PROXY and HTTPS_PROXY pointing at it, and stops it afterwards. Exits with the command's status.
# The stand-in answers the app's https hosts with a certificate made here once (tls/), which the
# command trusts through SSL_CERT_FILE.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
[ -d "$here/node_modules" ] || (cd "$here" && npm ci --no-audit --no-fund --loglevel=error)
[ -f "$here/tls/cert.pem" ] || { mkdir -p "$here/tls" && openssl req -x509 -newkey rsa:2048 -nodes -days 3650 \
  -subj "/CN=chat server stand-in" -addext "subjectAltName=DNS:www.chatserver.example,DNS:www.chatservice.example" \
  -keyout "$here/tls/key.pem" -out "$here/tls/cert.pem" 2>/dev/null; }
log="$(mktemp)"
node "$here/server.js" "$here/tls/key.pem" "$here/tls/cert.pem" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 1 100); do
  port="$(sed -n 's/^listening on port //p' "$log")"
  [ -n "$port" ] && break
  kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.1
done
[ -n "$port" ] || { echo "chat server stand-in did not start" >&2; exit 1; }
export HTTP_PROXY="http://127.0.0.1:$port" http_proxy="http://127.0.0.1:$port" HTTPS_PROXY="http://127.0.0.1:$port" \
  https_proxy="http://127.0.0.1:$port" SSL_CERT_FILE="$here/tls/cert.pem"
unset NO_PROXY no_proxy
"$@"
