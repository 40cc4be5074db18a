#!/usr/bin/env bash
# The test command: builds, starts everything (run/start.sh) with a fresh database file, runs the
# tests in tests/ against the two sites, stops all that it started; exits non-zero on a failure.
set -e
cd "$(dirname "$0")/.."
dotnet build gym.sln -nologo -v q
mkdir -p .run
rm -f .run/test.db
export GYM_DB="$PWD/.run/test.db"
bash run/start.sh > .run/start.log 2>&1 &
trap 'kill $!; wait' EXIT
for port in 14330 8082 9080 9081 8080 8081; do
    timeout 120 bash -c "until (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 1; done" || { cat .run/start.log; exit 1; }
done
dotnet test tests -nologo
