#!/usr/bin/env bash
# Starts CyriVel on the stand-in bench: DeviceSim's devices on 127.0.0.1 (free ports), socat bridges that put the
# serial ones on /dev/ttyUSB90.. (so the program's COM scan lists them), the stand-in settings (FTDI_DEVICES,
# BT_DEVICES) and the pty modem-line preload (LD_PRELOAD). Arguments go to CyriVel.exe.
# It ends what it started when CyriVel exits.          usage: stubs/run.sh [factory]
set -u
top=$(cd "$(dirname "$0")/.." && pwd)
bin=$top/src/bin/Debug/net48
sim=$top/stubs/DeviceSim/bin/Debug/net48/DeviceSim.exe
dotnet build -v q "$top/src" > /dev/null && dotnet build -v q "$top/stubs/DeviceSim" > /dev/null || exit 1

pids=()
out=$(mktemp)
trap 'kill "${pids[@]}" 2> /dev/null; rm -f "$out" /dev/ttyUSB9[0-9]' EXIT

# serial: CLI sensor (ttyUSB90), packet sensor (ttyUSB91); FTDI: microDMS CLI sensor, packet sensor;
# Bluetooth: two CMS modules (bDMS), one paired and one not; serial: NEAT, AIR, NEWPORT stages (ttyUSB92..94),
# sensors with the old 2.615 and 2.665 firmware (ttyUSB95, 96)
devices=(dms=0 dms=0,packet dms=0 dms=0,packet dms=0,bt dms=0,bt neat=0 air=0 newport=0 dms=0,fw=2.615 dms=0,fw=2.665)
serial=(0 1 6 7 8 9 10)   # the devices on /dev/ttyUSB90..
mono "$sim" "${devices[@]}" > "$out" &
pids+=($!)
while [ "$(wc -l < "$out")" -lt ${#devices[@]} ]; do
  kill -0 "${pids[0]}" 2> /dev/null || exit 1
  sleep 0.2
done
mapfile -t port < <(awk '{print $2}' "$out")

for i in "${!serial[@]}"; do
  socat pty,link=/dev/ttyUSB9$i,raw,echo=0 tcp:127.0.0.1:${port[${serial[$i]}]} &
  pids+=($!)
done
export FTDI_DEVICES="microDMS 1=127.0.0.1:${port[2]};Welralor DMS 2=127.0.0.1:${port[3]}"
export BT_DEVICES="bDMS 101=00:80:25:00:01:01=127.0.0.1:${port[4]}=paired;bDMS 102=00:80:25:00:01:02=127.0.0.1:${port[5]}=unpaired"
for i in "${!serial[@]}"; do while [ ! -e /dev/ttyUSB9$i ]; do sleep 0.1; done; done

export LD_PRELOAD=$bin/libptyioctl.so
mono "$bin/CyriVel.exe" "$@"
