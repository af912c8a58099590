#!/usr/bin/env bash
# Starts the device stand-ins for the program: builds the pty shim and DeviceSim, links a pty pair per
# device with socat (program end /dev/ttyUSB9 = AF-100X, /dev/ttyUSB8 = login-type device, which also
# listens on TCP 127.0.0.1:$SIM_TCP_PORT) and prints the LD_PRELOAD line the program needs.
# Usage: stubs/DeviceSim/run-sim.sh [part type]   (stops with: kill the PIDs it prints)
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"; shim="$(cd "$here/../ptyshim" && pwd)/ptyshim.so"
part="${1:-1}"; port="${SIM_TCP_PORT:-5900}"; dev="${SIM_DEV_DIR:-/dev}"; run="${SIM_RUN_DIR:-/tmp/zenvotix-sim}"
mkdir -p "$run"; rm -f "$run/af100x" "$run/login"
gcc -shared -fPIC -O2 -o "$shim" "${shim%.so}.c" -ldl
dotnet build "$here/DeviceSim.csproj" -nologo -v q >/dev/null
exe="$here/bin/Debug/net48/DeviceSim.exe"
socat pty,raw,echo=0,link="$dev/ttyUSB9" pty,raw,echo=0,link="$run/af100x" & p1=$!
socat pty,raw,echo=0,link="$dev/ttyUSB8" pty,raw,echo=0,link="$run/login" & p2=$!
for f in "$run/af100x" "$run/login"; do for _ in $(seq 50); do [ -e "$f" ] && break; sleep 0.1; done; done
mono "$exe" af100x "$run/af100x" "$here/af100x-tests.txt" 2>"$run/af100x.log" & p3=$!
mono "$exe" login "$run/login" "$port" "$part" "$here/login-events.txt" 2>"$run/login.log" & p4=$!
echo "AF-100X on $dev/ttyUSB9, login-type device (part $part) on $dev/ttyUSB8 and 127.0.0.1:$port"
echo "export LD_PRELOAD=$shim"
echo "PIDs: $p1 $p2 $p3 $p4"
