#!/usr/bin/env bash
# Starts the client through the stand-in Unity player (stubs/UnityPlayer), beside the stand-in servers
# (stubs/GameServer) when they are built. Typed lines go to the player: see README.md.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build stubs/UnityPlayer/UnityPlayer.csproj -nologo -v q >&2
if [ -f stubs/GameServer/GameServer.csproj ]; then
    dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2
    mono stubs/GameServer/bin/Debug/net48/GameServer.exe 2>server.log >&2 &
    server=$!
    trap 'kill $server 2>/dev/null' EXIT
fi
mono stubs/UnityPlayer/bin/Debug/net48/UnityPlayer.exe "$@"
