#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (inside Xvfb when there is no display).
# Prints xunit's summary and a closing line "N passed, N failed"; exits non-zero on any failure.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build ZenvoTix.slnx -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
# The serial tests open a socat pty; Mono needs the modem-line ioctl shim for that.
gcc -shared -fPIC -O2 -o stubs/ptyshim/ptyshim.so stubs/ptyshim/ptyshim.c -ldl && export LD_PRELOAD="$PWD/stubs/ptyshim/ptyshim.so"
# The runner sits beside the tests, so that without app domains the exe folder the program reads is theirs.
bin=tests/ZenvoTix.Tests/bin/Debug/net48
cp "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"/xunit.runner.console/2.9.3/tools/net48/* "$bin/"
export MONO_IOMAP=all
# A run still going after 25 minutes (a whole run takes about 2) prints Mono's thread dump, which
# names the test it hangs in, and is stopped a minute later.
cmd=(timeout -s QUIT -k 60 1500 mono "$bin/xunit.console.exe" "$bin/ZenvoTix.Tests.dll" -noshadow -parallel none -appdomains denied)
# -noreset: a System.Drawing font opens and closes its own X connection; were it the last client,
# Xvfb would reset and the WinForms connection opened meanwhile would fail ("Could not open display").
if [ -z "${DISPLAY:-}" ]; then cmd=(xvfb-run -a -s "-screen 0 1600x1000x24 -noreset" "${cmd[@]}"); fi
"${cmd[@]}" 2>&1 | tee /tmp/zenvotix-tests.log
rc=${PIPESTATUS[0]}
# After a hang: the threads in the program's or the tests' code, each with its top frames, short enough for the log's tail.
if [ "$rc" = 124 ] || [ "$rc" = 137 ]; then
  echo "=== Threads at the hang ==="
  awk 'function flush() { if (keep) printf "%s", block; block = ""; keep = 0; n = 0 }
       /^"/ { flush(); block = $0; sub(/"  at .*/, "\"", block); block = block "\n"; next }
       /^  at / && !/wrapper|ExecutionContext|runtime_invoke/ { n++; if (/ZenvoTix|Fenvonia|TeldaRia/) keep = 1
         if (n <= 3 || /ZenvoTix|Fenvonia|TeldaRia/) { sub(/ \[0x.*/, ""); block = block substr($0, 1, 150) "\n" } }
       END { flush() }' /tmp/zenvotix-tests.log
fi
summary=$(grep -E 'Total: [0-9]+' /tmp/zenvotix-tests.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$rc" = 0 ] && [ "$failed" = 0 ]
