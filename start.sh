#!/usr/bin/env bash
# Starts the stand-in servers (stubs/GameServer, log in server.log) and the client through the stand-in
# Unity player (stubs/UnityPlayer). Typed lines go to the player: see README.md.
# ./start.sh android runs the client as the Android build (Java SDK stand-ins of stubs/AndroidSdk, config isPc off).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build stubs/UnityPlayer/UnityPlayer.csproj -nologo -v q >&2
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2
mono stubs/GameServer/bin/Debug/net48/GameServer.exe >server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
mono stubs/UnityPlayer/bin/Debug/net48/UnityPlayer.exe "$@"
