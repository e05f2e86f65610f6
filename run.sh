#!/usr/bin/env bash
# The start command: builds, starts the WeatherServer stand-in on 127.0.0.1:8780 (the default
# ServerURL setting), runs the host stand-in with the weather channel, and stops the server when
# the host exits. An argument names a saved location to open straight away.
set -e
cd "$(dirname "$0")"
dotnet build Weather.sln -nologo -v q -clp:ErrorsOnly
mono stubs/WeatherServer/bin/Debug/net48/WeatherServer.exe 8780 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
mono stubs/Host/bin/Debug/net48/Host.exe "$@"
