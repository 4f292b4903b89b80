#!/usr/bin/env bash
# Starts the chat server stand-in (server.js) on a free port, runs the command it is given with
# HTTP_PROXY pointing at it, and stops it afterwards. Exits with the command's status.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
[ -d "$here/node_modules" ] || (cd "$here" && npm ci --no-audit --no-fund --loglevel=error)
log="$(mktemp)"
node "$here/server.js" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 1 100); do
  port="$(sed -n 's/^listening on port //p' "$log")"
  [ -n "$port" ] && break
  kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.1
done
[ -n "$port" ] || { echo "chat server stand-in did not start" >&2; exit 1; }
export HTTP_PROXY="http://127.0.0.1:$port" http_proxy="http://127.0.0.1:$port"
unset NO_PROXY no_proxy
"$@"
