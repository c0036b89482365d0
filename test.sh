#!/usr/bin/env bash
# Builds everything, starts the stand-ins (stubs/SqlServer on a fresh data folder, stubs/WebSite),
# runs all tests under mono and xvfb-run, stops the stand-ins. Last line: "N passed, N failed".
set -u
cd "$(dirname "$0")"
# The rest runs in a network namespace of its own with only loopback, where Mono resolves the host
# name (which the program connects to) to 127.0.0.1.
if [ -z "${CREATECOMPANY_NETNS:-}" ]; then
    dotnet build CreateCompany.sln -nologo -v q || exit 1
    CREATECOMPANY_NETNS=1 exec unshare -n bash "$0"
fi
ip link set lo up

work=$(mktemp -d)
export MONO_REGISTRY_PATH="$work/registry" HOME="$work/home"
mkdir -p "$HOME"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$work/data" > "$work/sqlserver.log" 2>&1 &
sqlserver=$!
dotnet stubs/WebSite/bin/Debug/net10.0/WebSite.dll stubs/WebSite/updates.txt > "$work/website.log" 2>&1 &
website=$!
trap 'kill $sqlserver $website 2>/dev/null; wait 2>/dev/null; rm -rf "$work"' EXIT
for port in 1433 8089; do
    for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done

out=tests/CreateCompany.Tests/bin/Debug/net48
xvfb-run -a mono "$out/xunit.console.exe" "$out/CreateCompany.Tests.dll" -noappdomain -parallel none -verbose | tee "$work/xunit.log"
status=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+" "$work/xunit.log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<< "$summary")
failed=$(sed -E 's/.*Errors: ([0-9]+), Failed: ([0-9]+).*/\1+\2/' <<< "$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<< "$summary")
failed=$(( ${failed:-1} ))
[ -n "$total" ] && [ "$status" -eq 0 ] || failed=$(( failed > 0 ? failed : 1 ))
echo "$(( ${total:-0} - failed - ${skipped:-0} )) passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ]
