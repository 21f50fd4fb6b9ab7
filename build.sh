#!/usr/bin/env bash
# MelnoLio build, test and start commands (see README.md).
#   ./build.sh test    install what is missing, build the solution and run every test
#   ./build.sh start   build, start PostgreSQL, the Mono FastCGI server and nginx; print the URL
#   ./build.sh stop    stop the FastCGI server and nginx
#   ./build.sh email   run EmailSchedular (quarter punches, then the e-mail queue)
#   ./build.sh labor   run EmployeeLaborAnalysisSchedular (the weekly labor-analysis workbook)
set -euo pipefail
cd "$(dirname "$0")"
ROOT="$(pwd)"
RUN=${RUN:-/tmp/melnolio}              # logs, pid files, mail pickup folder, exports
WEB_PORT=${WEB_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
DB=${DB:-melnolio}
TEST_DB=${TEST_DB:-melnolio_test}
export MONO_IOMAP=all

install_deps() {
  local missing=()
  command -v mono >/dev/null || missing+=(mono-complete)
  command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || missing+=(nginx-light)
  /usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null || missing+=(python3-aiosmtpd)
  if ((${#missing[@]})); then
    if [ "$(id -u)" = 0 ]; then SUDO=; else SUDO=sudo; fi
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq "${missing[@]}" >/dev/null
  fi
  mkdir -p "$RUN"/{log,mail,temp,reports}
}

build() { dotnet build MelnoLio.sln -nologo -v q; }

psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $*"; }

# Starts the local cluster and (re)creates database $1 from the schema script and the seed.
database() {
  local db=$1 fresh=${2:-}
  pg_ctlcluster 15 main start 2>/dev/null || true
  # A TransactionScope over two contexts commits in two phases (prepared transactions).
  if [ "$(su postgres -c "psql -tAc 'SHOW max_prepared_transactions'")" = 0 ]; then
    psql_admin "-c 'ALTER SYSTEM SET max_prepared_transactions = 20'"
    pg_ctlcluster 15 main restart
  fi
  psql_admin "-c \"DO \\\$\\\$ BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname='melnolio') THEN CREATE ROLE melnolio LOGIN PASSWORD 'melnolio'; END IF; END \\\$\\\$;\""
  if [ -n "$fresh" ]; then psql_admin "-c 'DROP DATABASE IF EXISTS $db'"; fi
  if ! su postgres -c "psql -lqt" | cut -d'|' -f1 | grep -qw "$db"; then
    psql_admin "-c 'CREATE DATABASE $db OWNER melnolio'"
    PGPASSWORD=melnolio psql -h 127.0.0.1 -U melnolio -d "$db" -v ON_ERROR_STOP=1 -q \
      -f 006_MelnoLioRepository/Database/schema.sql -f 006_MelnoLioRepository/Database/seed.sql >/dev/null
  fi
}

# A local SMTP server (Debian's aiosmtpd) for EmailSchedular: each message is filed in
# /tmp/melnolio/mail/new (a Maildir). Mono's SmtpClient ignores a pickup-folder setting in the config.
smtp() {
  mkdir -p /tmp/melnolio/mail/{tmp,new,cur}
  if ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then
    nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox /tmp/melnolio/mail \
      >"$RUN/log/smtp.log" 2>&1 &
    echo $! >"$RUN/smtp.pid"
    sleep 1
  fi
}

# The stand-in for ADP's web service (stubs/AdpServer) on 127.0.0.1:8091, serving its sample data.
adp() {
  if ! (exec 3<>/dev/tcp/127.0.0.1/8091) 2>/dev/null; then
    nohup python3 stubs/AdpServer/adp_server.py stubs/AdpServer/sample-data.json 8091 >"$RUN/log/adp.log" 2>&1 &
    echo $! >"$RUN/adp.pid"
    sleep 1
  fi
}

stop() {
  for p in nginx fastcgi smtp adp; do
    if [ -f "$RUN/$p.pid" ]; then
      pid="$(cat "$RUN/$p.pid")"; kill "$pid" 2>/dev/null || true; rm -f "$RUN/$p.pid"
      while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
    fi
  done
}

start() {
  install_deps
  build
  database "$DB"
  stop
  adp
  local web="$ROOT/005_MelnoLioWeb"
  nohup fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:$FCGI_PORT \
    >"$RUN/log/fastcgi.log" 2>&1 &
  echo $! >"$RUN/fastcgi.pid"
  cat >"$RUN/nginx.conf" <<NGINX
daemon off;
pid $RUN/nginx.run.pid;
error_log $RUN/log/nginx-error.log;
events {}
http {
  access_log $RUN/log/nginx-access.log;
  client_body_temp_path $RUN/temp/body; fastcgi_temp_path $RUN/temp/fastcgi;
  proxy_temp_path $RUN/temp/proxy; uwsgi_temp_path $RUN/temp/uwsgi; scgi_temp_path $RUN/temp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$WEB_PORT;
    location / {
      root $web;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
NGINX
  nohup nginx -c "$RUN/nginx.conf" >"$RUN/log/nginx.out" 2>&1 &
  echo $! >"$RUN/nginx.pid"
  for _ in $(seq 1 120); do
    case "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$WEB_PORT/api/Department")" in
      000|502|503|504) sleep 1 ;; *) break ;;
    esac
  done
  echo "MelnoLio is running at http://127.0.0.1:$WEB_PORT/  (stop: ./build.sh stop)"
}

case "${1:-test}" in
  test)
    install_deps
    build
    database "$TEST_DB" fresh
    smtp
    adp
    dotnet test MelnoLio.sln --no-build -nologo
    ;;
  start) start ;;
  stop) stop ;;
  email)
    install_deps; build; database "$DB"; smtp
    (cd 002_EmailSchedular/bin/Debug/net48 && mono EmailSchedular.exe) ;;
  labor)
    install_deps; build; database "$DB"
    (cd 003_EmployeeLaborAnalysisSchedular/bin/Debug/net48 && mono EmployeeLaborAnalysisSchedular.exe) ;;
  *)
    echo "usage: $0 test|start|stop|email|labor" >&2; exit 2 ;;
esac
