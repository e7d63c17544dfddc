#!/bin/sh
# Starts the site (after the build) on 127.0.0.1:$PORT, 8080 by default: fastcgi-mono-server4 runs it and nginx,
# configured by nginx.conf, serves it. Ctrl-C, or TERM to this script, stops both.
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SITE=$PWD/src/WOYM_Project_
RUN=$(mktemp -d)
mkdir -p "$SITE/Files"
[ -f "$SITE/App_Data/Database1.sqlite" ] || sqlite3 "$SITE/App_Data/Database1.sqlite" < "$SITE/App_Data/schema.sql"
sed "s|@PORT@|$PORT|g; s|@SITE@|$SITE|g; s|@RUN@|$RUN|g" nginx.conf > "$RUN/nginx.conf"
fastcgi-mono-server4 /applications=/:"$SITE"/ /socket=unix:"$RUN/fcgi.sock" &
FCGI=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" &
NGINX=$!
trap 'kill $FCGI $NGINX; wait; rm -rf "$RUN"; exit' INT TERM
echo "WOYM on http://127.0.0.1:$PORT/"
wait
