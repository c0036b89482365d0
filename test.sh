#!/usr/bin/env bash
# Builds everything, starts the stand-ins (stubs/SqlServer on a fresh data folder, stubs/WebSite),
# runs all tests under mono and xvfb-run, stops the stand-ins. Last line: "N passed, N failed".
set -u
cd "$(dirname "$0")"
source stubs/standins.sh
export HOME="$work/home"
mkdir -p "$HOME"

out=tests/CreateCompany.Tests/bin/Debug/net48
xvfb-run -a mono "$out/xunit.console.exe" "$out/CreateCompany.Tests.dll" -noappdomain -parallel none -verbose | tee "$work/xunit.log"
status=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+" "$work/xunit.log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<< "$summary")
failed=$(sed -E 's/.*Errors: ([0-9]+), Failed: ([0-9]+).*/\1+\2/' <<< "$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<< "$summary")
failed=$(( ${failed:-1} ))
[ -n "$total" ] && [ "$status" -eq 0 ] || failed=$(( failed > 0 ? failed : 1 ))
passed=$(( ${total:-0} - failed - ${skipped:-0} ))
echo "$(( passed > 0 ? passed : 0 )) passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ]
