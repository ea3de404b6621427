#!/bin/sh
# Starts DotServer.exe (fresh, in memory) and registers eight guests, a.prefs to h.prefs (ids 10001-10008),
# in the current directory; the scripts beside this one then run as: Example.exe --prefs a.prefs < SCRIPT.
ROOT=$(cd "$(dirname "$0")/../.." && pwd)
pkill -f DotServer.exe; sleep 0.5; rm -f ./*.prefs
(mono "$ROOT/stubs/DotServer/bin/Release/net48/DotServer.exe" 8001 8002 8003 > server.log 2>&1 &); sleep 1
for n in a b c d e f g h; do printf 'wait 2\nquit\n' | mono "$ROOT/example/bin/Release/net48/Example.exe" --prefs $n.prefs > /dev/null 2>&1; done
