#!/bin/sh
# The NOTIS API program's licence refusal run: xvfb-run -a tests/NotisApi.Tests/run-notisapi.sh
# Starts NotisApi.exe and presses Enter on each dialog it shows (the licence entry, then the
# refusal message), naming each dialog and saving the screen to /tmp/notisapi-*.png, until the program exits.
mono "$(dirname "$0")/../../RMS/NotisApi/bin/Debug/NotisApi.exe" & P=$!
while kill -0 $P 2>/dev/null; do
  sleep 2
  for W in $(xdotool search --onlyvisible --name '.' 2>/dev/null); do
    echo "window: $(xdotool getwindowname $W)"
  done
  command -v convert >/dev/null && convert x:root "/tmp/notisapi-$(date +%s).png"   # the screen
  xdotool key Return 2>/dev/null
done
wait $P; echo "exit $?"
