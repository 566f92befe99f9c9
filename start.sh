#!/bin/sh
# The start: builds the example, runs the IP-lookup stand-in on this machine as the http_proxy,
# then runs one job: sh start.sh <job> [input ...]
set -e
cd "$(dirname "$0")"
out=$(dotnet build example -nologo -v q) || { echo "$out"; exit 1; }
port=${IP_STUB_PORT:-18138}
python3 stubs/ipserver.py "$port" 2> /dev/null & stub=$!
trap 'kill $stub' EXIT
export http_proxy="http://127.0.0.1:$port" no_proxy=
sleep 0.5
mono example/bin/Debug/net48/Example.exe "$@"
