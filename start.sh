#!/usr/bin/env bash
# Starts the site: Mono's FastCGI server behind nginx on 127.0.0.1:$PORT (8080 unless set).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
export MONO_IOMAP=all
[ -f bin/TDS.Web.dll ] || dotnet build src/Site.csproj
[ -f App_Data/tds.db ] || sqlite3 App_Data/tds.db < App_Data/schema.sql
mkdir -p .run
sed -e "s|@ROOT@|$PWD|; s|@PORT@|$PORT|; s|@FCGI_PORT@|$FCGI_PORT|" nginx.conf > .run/nginx.conf
nginx -c "$PWD/.run/nginx.conf" -p "$PWD/.run"
trap 'nginx -c "$PWD/.run/nginx.conf" -p "$PWD/.run" -s stop' EXIT
echo "Open http://127.0.0.1:$PORT/ (the sign-in stand-in)"
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:$FCGI_PORT
