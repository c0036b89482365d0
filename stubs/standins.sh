# Sourced by test.sh and start.sh from the repository root. Builds the solution, then runs the
# caller again in a network namespace of its own with only loopback, where Mono resolves the
# machine's host name (which the program connects to) to 127.0.0.1. There it starts the stand-ins
# stubs/SqlServer (on a fresh data folder) and stubs/WebSite, and stops them when the caller exits.
# Sets work (a scratch folder, removed at exit) and MONO_REGISTRY_PATH.
if [ -z "${CREATECOMPANY_NETNS:-}" ]; then
    dotnet build CreateCompany.sln -nologo -v q || exit 1
    CREATECOMPANY_NETNS=1 exec unshare -n bash "$0" "$@"
fi
ip link set lo up

work=$(mktemp -d)
export MONO_REGISTRY_PATH="$work/registry"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$work/data" > "$work/sqlserver.log" 2>&1 &
sqlserver=$!
dotnet stubs/WebSite/bin/Debug/net10.0/WebSite.dll stubs/WebSite/updates.txt > "$work/website.log" 2>&1 &
website=$!
trap 'kill $sqlserver $website 2>/dev/null; wait 2>/dev/null; rm -rf "$work"' EXIT
for port in 1433 8089; do
    for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
