#!/usr/bin/env bash
# Starts the back end on 127.0.0.1, in order and idempotently: PostgreSQL with the schema loaded, the stand-ins
# from stubs/, the SMTP server, fastcgi-mono-server4 on the site src/, and nginx; then prints the service addresses.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN="$ROOT/.run"
HTTP_PORT=${HTTP_PORT:-8080}
mkdir -p "$RUN" /var/tmp/target /var/tmp/target/backup /var/tmp/target/backup-alter /var/tmp/target/db-backup "$ROOT/src/FileUpload/Files"
up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_port() { for _ in $(seq 1 120); do up "$1" && return 0; sleep 0.5; done; echo "start: port $1 did not open" >&2; return 1; }

# Build (incremental) the site and the stand-ins.
dotnet build -v q -nologo -clp:ErrorsOnly "$ROOT/src/CALLAVEL.TARGET.BS.WebService.csproj" >"$RUN/build.log" || { cat "$RUN/build.log"; exit 1; }
if [ -d "$ROOT/stubs/SqlServer" ]; then
  dotnet build -v q -nologo -clp:ErrorsOnly -c Release "$ROOT/stubs/SqlServer" >>"$RUN/build.log" || { cat "$RUN/build.log"; [ -n "${SKIP_STUB:-}" ] || exit 1; }
fi

# PostgreSQL (Debian's cluster), its own role and database, and the schema (reloaded into a new database when it changes).
pg_ctlcluster 15 main start </dev/null >/dev/null 2>&1 || true
wait_port 5432
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname='target'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"CREATE ROLE target LOGIN SUPERUSER PASSWORD 'target'\""
SUM=$( { cat "$ROOT/db/schema.sql" 2>/dev/null || true; } | md5sum | cut -c1-32)
if [ "$(su postgres -c "psql -qtAc \"SELECT shobj_description(oid,'pg_database') FROM pg_database WHERE datname='target'\"")" != "schema $SUM" ]; then
  su postgres -c "dropdb --if-exists --force target && createdb -O target target"
  if [ -f "$ROOT/db/schema.sql" ]; then
    PGOPTIONS="--client-min-messages=warning" PGPASSWORD=target psql -q -h 127.0.0.1 -U target -d target -v ON_ERROR_STOP=1 -f "$ROOT/db/schema.sql" >"$RUN/schema.log"
  fi
  su postgres -c "psql -qc \"COMMENT ON DATABASE target IS 'schema $SUM'\""
fi

# The SQL Server stand-in (TDS on 127.0.0.1:1433, handing every request on to PostgreSQL).
if [ -f "$ROOT/stubs/SqlServer/bin/SqlServer.dll" ] && ! up 1433; then
  setsid nohup dotnet "$ROOT/stubs/SqlServer/bin/SqlServer.dll" >"$RUN/sqlserver.log" 2>&1 </dev/null &
  wait_port 1433
fi

# The SMS gateway stand-in (HTTP on 127.0.0.1:3128; the web server reaches it as its http_proxy), logging to .run/sms.log.
up 3128 || { setsid nohup /usr/bin/python3 "$ROOT/stubs/SmsGateway/sms_gateway.py" 3128 "$RUN/sms.log" >"$RUN/sms.out" 2>&1 </dev/null &
  wait_port 3128; }

# The SMTP server: Debian's python3-aiosmtpd on 127.0.0.1:2525, printing each message it receives to .run/smtp.log.
up 2525 || { PYTHONUNBUFFERED=1 setsid nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 >>"$RUN/smtp.log" 2>&1 </dev/null &
  wait_port 2525; }

# The web site: fastcgi-mono-server4 on src/, behind nginx.
if ! up 9000; then
  mkdir -p "$RUN/home"
  HOME="$RUN/home" http_proxy=http://127.0.0.1:3128 setsid nohup fastcgi-mono-server4 /applications=/:"$ROOT/src" \
    /socket=tcp:127.0.0.1:9000 /logfile="$RUN/fastcgi.log" >"$RUN/fastcgi.out" 2>&1 </dev/null &
  wait_port 9000
fi
if ! up "$HTTP_PORT"; then
  mkdir -p "$RUN/nginx"
  cat >"$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/nginx;
  fastcgi_temp_path $RUN/nginx;
  proxy_temp_path $RUN/nginx;
  client_max_body_size 64m;
  server {
    listen 127.0.0.1:$HTTP_PORT;
    location / {
      root $ROOT/src;
      fastcgi_pass 127.0.0.1:9000;
      fastcgi_read_timeout 300;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
  nginx -c "$RUN/nginx.conf" </dev/null >/dev/null 2>&1
  wait_port "$HTTP_PORT"
fi

echo "Back end started:"
for s in MasterService TransactionService MoneyTransfer Mailer WovenService; do
  echo "  http://127.0.0.1:$HTTP_PORT/$s.asmx"
done
echo "  http://127.0.0.1:$HTTP_PORT/FileUpload/FileTransfer.aspx, http://127.0.0.1:$HTTP_PORT/FileUpload/Download.aspx"
