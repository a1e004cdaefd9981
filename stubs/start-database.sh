#!/usr/bin/env bash
# Starts what the List Service's data part needs on this machine, as root: the Debian PostgreSQL
# cluster with the List Service schema loaded afresh, and stubs/SqlServer, the stand-in for
# SQL Server, in the background; returns when the stand-in listens.
set -euo pipefail
cd "$(dirname "$0")/.."
: "${SQLSERVER_PORT:=1433}"
export SQLSERVER_PORT

pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
as_postgres() { runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1 "$@"; }
[ "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'obsarix'")" = 1 ] ||
    as_postgres -c "CREATE ROLE obsarix LOGIN PASSWORD 'obsarix'"
[ "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'obsarix'")" = 1 ] ||
    as_postgres -c "CREATE DATABASE obsarix OWNER obsarix"
PGPASSWORD=obsarix psql -q -h 127.0.0.1 -U obsarix -d obsarix -v ON_ERROR_STOP=1 -f src/Swift.OBSARIX.ListService.Data/sql/ListService.sql

[ -f stubs/SqlServer/.pid ] && kill "$(cat stubs/SqlServer/.pid)" 2>/dev/null && sleep 1
dotnet build -nologo -v q stubs/SqlServer/SqlServer.csproj
setsid nohup dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll > stubs/SqlServer/SqlServer.log 2>&1 < /dev/null &
echo $! > stubs/SqlServer/.pid
for _ in $(seq 60); do
    (echo > "/dev/tcp/127.0.0.1/$SQLSERVER_PORT") 2>/dev/null && exit 0
    sleep 1
done
echo "stubs/SqlServer did not start listening on port $SQLSERVER_PORT:" >&2
cat stubs/SqlServer/SqlServer.log >&2
exit 1
