#!/bin/sh
# Jobs 13-16 with two or three clients at once, each with its own prefs (run in a scratch directory).
# Run 1: a and c each invite b; b, not stepped for a while, has both invites queued: it refuses a's, accepts
# c's, renames itself in the team and quits. Run 2: a invites b, quits as captain, invites again and plays.
DIR=$(cd "$(dirname "$0")" && pwd)
EXE="mono $DIR/../bin/Release/net48/Example.exe"
"$DIR/accounts.sh"
$EXE --prefs a.prefs < "$DIR/13-team-run1-a.txt" > run1-a.txt 2>&1 &
$EXE --prefs c.prefs < "$DIR/13-team-run1-c.txt" > run1-c.txt 2>&1 &
(cat "$DIR/14-team-run1-b1.txt"; sleep 10; cat "$DIR/14-team-run1-b2.txt") | $EXE --prefs b.prefs > run1-b.txt 2>&1
wait
"$DIR/accounts.sh"
$EXE --prefs a.prefs < "$DIR/16-team-run2-a.txt" > run2-a.txt 2>&1 &
$EXE --prefs b.prefs < "$DIR/16-team-run2-b.txt" > run2-b.txt 2>&1
wait
