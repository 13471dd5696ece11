#!/usr/bin/env bash
# Starts the game: builds it, runs the server stand-in on this machine, then the host program.
set -e
cd "$(dirname "$0")"
dotnet build host/Host.csproj -v q -nologo >&2
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2
port=${GAME_SERVER##*:}
port=${port:-8085}
log=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" stubs/GameServer/data >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
export GAME_SERVER=${GAME_SERVER:-http://127.0.0.1:$port}
# The game starts once the server says it listens (10 seconds at most).
for i in $(seq 100); do
	grep -q "^GameServer on" "$log" && break
	if ! kill -0 $server 2>/dev/null || [ "$i" = 100 ]; then
		echo "start.sh: the server stand-in could not start on port $port; set GAME_SERVER to a free port." >&2
		head -n 1 "$log" >&2
		exit 1
	fi
	sleep 0.1
done
dotnet host/bin/Debug/net10.0/Host.dll
