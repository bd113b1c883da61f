#!/bin/bash
# Builds, then serves http://127.0.0.1:8080/PrayerTime.svc until stopped; "test": runs the tests on it.
cd "$(dirname "$0")"
for project in src stubs ${1:+tests}; do dotnet build $project || exit 1; done
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000 & fastcgi=$!
nginx -p "$PWD/" -c stubs/nginx.conf & nginx=$!
trap 'kill $fastcgi $nginx' EXIT
trap exit INT TERM
[ "$1" = test ] || wait
curl -sf -o /dev/null --retry 30 --retry-all-errors http://127.0.0.1:8080/PrayerTime.svc
dotnet test tests --no-build
