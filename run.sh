#!/bin/bash
# ./run.sh start : sets up, builds and starts the page on http://127.0.0.1:8080/
# ./run.sh test  : the same, then runs the tests and stops what it started
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=$ROOT/.run
DB=ixlelin

setup() {
    local missing=""
    for package in mono-complete mono-fastcgi-server4 nginx-light postgresql curl; do
        dpkg -s $package >/dev/null 2>&1 || missing="$missing $package"
    done
    if [ -n "$missing" ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
    fi
    local version=$(ls /usr/lib/postgresql | sort -n | tail -1)
    pg_ctlcluster $version main status >/dev/null 2>&1 || pg_ctlcluster $version main start
    as_postgres "SELECT 1 FROM pg_roles WHERE rolname = '$DB'" | grep -q 1 \
        || as_postgres "CREATE ROLE $DB LOGIN PASSWORD '$DB'"
    as_postgres "SELECT 1 FROM pg_database WHERE datname = '$DB'" | grep -q 1 \
        || as_postgres "CREATE DATABASE $DB OWNER $DB"
    PGPASSWORD=$DB psql -h 127.0.0.1 -U $DB -d $DB -q -v ON_ERROR_STOP=1 -f db/schema.sql
    dotnet build src/Ixlelin.UserPanel.csproj -nologo -v q
}

as_postgres() {
    su postgres -c "psql -tAc \"$1\""
}

start_host() {
    mkdir -p "$RUN"
    stop_host
    fastcgi-mono-server4 /applications=/:"$ROOT/web/" /socket=tcp:127.0.0.1:9000 >"$RUN/fastcgi.log" 2>&1 &
    echo $! >"$RUN/fastcgi.pid"
    sed -e "s#@WEB@#$ROOT/web#" -e "s#@RUN@#$RUN#" nginx.conf >"$RUN/nginx.conf"
    nginx -c "$RUN/nginx.conf" >"$RUN/nginx.log" 2>&1 &
    echo $! >"$RUN/nginx.master"
    for i in $(seq 60); do
        if curl -sf "http://127.0.0.1:8080/UID02141A.aspx?ZZLiveBlock=DEMO" -o /dev/null; then
            return 0
        fi
        sleep 1
    done
    echo "the page did not start; see $RUN/fastcgi.log" >&2
    return 1
}

stop_host() {
    for file in "$RUN/nginx.master" "$RUN/fastcgi.pid"; do
        if [ -f "$file" ]; then
            kill $(cat "$file") 2>/dev/null || true
            rm -f "$file"
        fi
    done
    sleep 1
}

case "$1" in
    start)
        setup
        start_host
        echo "Open http://127.0.0.1:8080/UID02141A.aspx?ZZLiveBlock=DEMO"
        ;;
    test)
        setup
        dotnet build tests/Ixlelin.UserPanel.Tests.csproj -nologo -v q
        start_host
        trap stop_host EXIT
        packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
        mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Ixlelin.UserPanel.Tests.dll
        ;;
    *)
        echo "usage: $0 start|test" >&2
        exit 2
        ;;
esac
