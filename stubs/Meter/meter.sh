#!/usr/bin/env bash
# Stand-in for a weighbridge indicator (replaces the real weighing terminal on a serial port).
# socat makes a pseudo-terminal pair: the program opens $PORT (the comm_port row Meter1 names it), and
# this script writes XK3190-A9 style continuous frames to the other end 10 times a second:
#   0x02, sign, 6 weight digits, decimal-point digit, 2 XOR check characters, 0x03   (12 bytes)
# The weight sent is read from $WEIGHT_FILE each time, so `echo 15000 > /tmp/meter-weight` puts a truck on.
# Usage: stubs/Meter/meter.sh [port-link] [weight-file]
set -euo pipefail
PORT=${1:-/tmp/ttyMeter1}
WEIGHT_FILE=${2:-/tmp/meter-weight}
SIM=${PORT}.sim
[ -f "$WEIGHT_FILE" ] || echo 0 > "$WEIGHT_FILE"
socat -d pty,raw,echo=0,link="$PORT" pty,raw,echo=0,link="$SIM" &
SOCAT=$!
trap 'kill $SOCAT 2>/dev/null' EXIT
for _ in $(seq 50); do [ -e "$SIM" ] && break; sleep 0.1; done
exec 3>"$SIM"
frame() {
  local w=$1 sign=+ body x=0 i c h l
  if [ "$w" -lt 0 ]; then sign=-; w=$(( -w )); fi
  body=$(printf '%s%06d0' "$sign" "$w")
  for (( i=0; i<${#body}; i++ )); do printf -v c '%d' "'${body:i:1}"; x=$(( x ^ c )); done
  h=$(( x >> 4 )); l=$(( x & 15 ))
  h=$(( h < 10 ? h + 48 : h + 55 )); l=$(( l < 10 ? l + 48 : l + 55 ))
  printf '\x02%s\\x%02x\\x%02x\x03' "$body" "$h" "$l"
}
while true; do
  w=$(tr -dc '0-9-' < "$WEIGHT_FILE"); w=${w:-0}
  printf "$(frame "$w")" >&3
  sleep 0.1
done
