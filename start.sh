#!/usr/bin/env bash
# Starts Create Company with its stand-ins: builds, starts stubs/SqlServer and stubs/WebSite,
# writes the stubs/Sage300 installation ("vault", the default, or "old"), runs the program
# (under xvfb-run where there is no display) and stops the stand-ins when it exits.
set -u
cd "$(dirname "$0")"
source stubs/standins.sh
bash stubs/Sage300/install.sh "${1:-vault}" || exit 1

if [ -n "${DISPLAY:-}" ]; then
    mono src/bin/Debug/net48/CreateCompany.exe
else
    xvfb-run -a mono src/bin/Debug/net48/CreateCompany.exe
fi
