#!/usr/bin/env bash
# 构建网站，数据库文件不存在时由 src/gbook.sql 创建，然后以 nginx + fastcgi-mono-server4
# 在 http://127.0.0.1:$PORT/ 上提供 src/，直到本进程被停止。
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
dotnet build src/gbookmdb.csproj -nologo -v q
[ -f src/gbook.mdb ] || sqlite3 src/gbook.mdb < src/gbook.sql
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 143' TERM INT
fastcgi-mono-server4 --applications=/:"$PWD/src" --socket=unix:"$run/fastcgi.sock" &
sed "s|@PORT@|$PORT|; s|@RUN@|$run|g" nginx.conf > "$run/nginx.conf"
nginx -e stderr -p "$run" -c "$run/nginx.conf" &
echo "gbookmdb: http://127.0.0.1:$PORT/index.aspx"
wait
