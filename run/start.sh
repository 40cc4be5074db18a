#!/usr/bin/env bash
# Starts the SQL Server stand-in (creating the database from the schema when it is new), the WeChat
# stand-in, both sites on fastcgi-mono-server4 and nginx (Web API on 127.0.0.1:8080, WeChat site on
# 127.0.0.1:8081); Ctrl-C stops them all. GYM_DB names the database file (default .run/gym.db).
set -e
cd "$(dirname "$0")/.."
dotnet build gym.sln -nologo -v q
export MONO_IOMAP=all
mkdir -p .run
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap 'exit 130' INT TERM
dotnet stubs/SqlServerStub/bin/Debug/net10.0/SqlServerStub.dll "${GYM_DB:-.run/gym.db}" --port 14330 --schema webapidal/src/schema.sql &
dotnet stubs/WeChatStub/bin/Debug/net10.0/WeChatStub.dll 8082 &
fastcgi-mono-server4 /applications=/:"$PWD/WebApi/src/WebApi" /socket=tcp:127.0.0.1:9080 &
fastcgi-mono-server4 /applications=/:"$PWD/weixinapi/src/weixin_api" /socket=tcp:127.0.0.1:9081 &
nginx -p "$PWD" -c run/nginx.conf &
wait
