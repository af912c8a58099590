#!/usr/bin/env bash
# Starts ZenvoTix under Mono together with its stand-ins: the serial/TCP device stand-in (stubs/DeviceSim,
# AF-100X on /dev/ttyUSB9, login-type device on /dev/ttyUSB8 and 127.0.0.1:$SIM_TCP_PORT) and the Windows
# BLE stack stand-in (stubs/WinRT, built into the program). Usage: bash start.sh [device part type, 1 or 2]
set -euo pipefail
cd "$(dirname "$0")"
trap 'kill 0' EXIT
dotnet build ZenvoTix.slnx -nologo -v q
bash stubs/DeviceSim/run-sim.sh "${1:-1}"
export LD_PRELOAD="$PWD/stubs/ptyshim/ptyshim.so" MONO_IOMAP=all
cd ZenvoTix/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then mono ZenvoTix.exe; else xvfb-run -a -s "-screen 0 1600x1000x24" mono ZenvoTix.exe; fi
