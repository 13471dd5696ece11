#!/usr/bin/env bash
# Starts the game: builds it, runs the server stand-in on this machine, then the host program.
set -e
cd "$(dirname "$0")"
dotnet build host/Host.csproj -v q -nologo >&2
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2
port=${GAME_SERVER##*:}
port=${port:-8085}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" stubs/GameServer/data >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export GAME_SERVER=${GAME_SERVER:-http://127.0.0.1:$port}
sleep 1
dotnet host/bin/Debug/net10.0/Host.dll
