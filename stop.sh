#!/usr/bin/env bash
# Stops what start.sh started: nginx, fastcgi-mono-server4, the stand-ins, the SMTP server and PostgreSQL.
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN="$ROOT/.run"
[ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null
pkill -f "fastcgi-mono-server4.exe /applications=/:$ROOT/src" 2>/dev/null
pkill -f "$ROOT/stubs/" 2>/dev/null
pkill -f "aiosmtpd -n -l 127.0.0.1:2525" 2>/dev/null
pg_ctlcluster 15 main stop 2>/dev/null
exit 0
