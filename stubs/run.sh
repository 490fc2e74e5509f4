#!/usr/bin/env bash
# Starts CyriVel on the stand-in bench: DeviceSim's devices on 127.0.0.1 (free ports), socat bridges that put the
# serial ones on /dev/ttyUSB90.. (so the program's COM scan lists them), the stand-in settings (FTDI_DEVICES,
# BT_DEVICES, VISA_RESOURCES) and the pty modem-line preload (LD_PRELOAD). Arguments go to CyriVel.exe.
# It ends what it started when CyriVel exits.          usage: stubs/run.sh [factory]
# With "--" it runs the command after it instead of CyriVel, on the same bench:   stubs/run.sh -- command [args]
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
# sensors with the old 2.615 and 2.665 firmware (ttyUSB95, 96), Keithley 2700 DMM (ttyUSB97), DS1102E scope (ttyUSB98);
# VISA: DS2072 scope, DG1022 generator (its output on, wired to both scopes' CH1 and the DMM)
devices=(dms=0 dms=0,packet dms=0 dms=0,packet dms=0,bt dms=0,bt neat=0 air=0 newport=0 dms=0,fw=2.615 dms=0,fw=2.665
         k2700=0 ds1102e=0 ds2072=0 dg1022=0,on)
serial=(0 1 6 7 8 9 10 11 12)   # the devices on /dev/ttyUSB90..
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
export VISA_RESOURCES="USB0::0x1AB1::0x04B0::DS2A0001::INSTR=127.0.0.1:${port[13]};USB0::0x1AB1::0x0588::DG1D0001::INSTR=127.0.0.1:${port[14]}"
export BT_DEVICES="bDMS 101=00:80:25:00:01:01=127.0.0.1:${port[4]}=paired;bDMS 102=00:80:25:00:01:02=127.0.0.1:${port[5]}=unpaired"
for i in "${!serial[@]}"; do while [ ! -e /dev/ttyUSB9$i ]; do sleep 0.1; done; done

export LD_PRELOAD=$bin/libptyioctl.so
if [ "${1:-}" = "--" ]; then shift; "$@"; else mono "$bin/CyriVel.exe" "$@"; fi
