#!/usr/bin/env bash
# Builds the site and serves it on http://127.0.0.1:8080/ (nginx in front of fastcgi-mono-server4)
# until stopped; stopping it stops both.
set -e
cd "$(dirname "$0")"
bash setup.sh
dotnet build src
mkdir -p /tmp/caltevel-nginx
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p /tmp/caltevel-nginx -c "$PWD/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap exit INT TERM
wait -n
