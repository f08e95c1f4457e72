#!/bin/bash
# Two players against one server stand-in, all on this machine: `bash stubs/Host/two.sh SCENARIO`
# (or `unshare -n bash stubs/Host/two.sh SCENARIO` for a private loopback, when another server runs).
# SCENARIO has one line per step: "A <host command>" or "B <host command>" (sent to that host's
# standard input, A and B each with its own PLAYERPREFS), or "sleep <seconds>". Each host's output
# goes to $OUT/a.out and $OUT/b.out (log: .err), the server's to $OUT/server.log; OUT is /tmp/two.
# An unknown command such as "A --step-1" marks a place in the output.
cd "$(dirname "$0")/../.."
ip link set lo up 2>/dev/null
OUT=${OUT:-/tmp/two}
mkdir -p $OUT
rm -f $OUT/a.in $OUT/b.in $OUT/a.prefs $OUT/b.prefs
mkfifo $OUT/a.in $OUT/b.in
dotnet build stubs/Server >/dev/null && dotnet build stubs/Host >/dev/null || exit 1
dotnet stubs/Server/bin/Debug/net10.0/Server.dll > $OUT/server.log 2>&1 &
SERVER=$!
trap 'kill $SERVER $A $B 2>/dev/null' EXIT
sleep 2
PLAYERPREFS=$OUT/a.prefs dotnet stubs/Host/bin/Debug/net10.0/Host.dll < $OUT/a.in > $OUT/a.out 2> $OUT/a.err &
A=$!
PLAYERPREFS=$OUT/b.prefs dotnet stubs/Host/bin/Debug/net10.0/Host.dll < $OUT/b.in > $OUT/b.out 2> $OUT/b.err &
B=$!
exec 3>$OUT/a.in 4>$OUT/b.in
while read -r who rest; do
	case "$who" in
		A) echo "$rest" >&3 ;;
		B) echo "$rest" >&4 ;;
		sleep) sleep "$rest" ;;
	esac
done < "$1"
echo quit >&3
echo quit >&4
wait $A $B
