#!/usr/bin/env bash
# Stand-in for the installed accounting system (Sage 300, "ACCPAC"): writes its configuration
# key HKEY_LOCAL_MACHINE\SOFTWARE\ACCPAC International, Inc.\ACCPAC\Configuration into Mono's
# file registry, the way Mono 6.8 stores it when MONO_REGISTRY_PATH is set:
#   $MONO_REGISTRY_PATH/LocalMachine/software/accpac international, inc./accpac/configuration/values.xml
# (key names lower-cased, one folder a key, string values as <value name=".." type="string">).
#
# Usage: MONO_REGISTRY_PATH=DIR stubs/Sage300/install.sh [vault|old|none]
#   vault (default) 2017 or newer: Version 6.5, VaultServer localhost, VaultDatabase SAGEVAULT,
#                   StoreDatabase SAGESTORE.
#   old             older installation: Version 6.3, no vault values; orgs in SharedData/ORGS.TXT
#                   (SAMSYS, DEMSYS system orgs and the SAMINC company).
#   none            removes the key (no installation).
# The shipped SharedData folder (next to this script) is copied over a working folder, given by
# SAGE300_SHARED_DATA (default $MONO_REGISTRY_PATH/SharedData); its absolute path is the
# SharedData value. Re-running the script resets the org table. ClientName is "Sample Client",
# or SAGE300_CLIENT_NAME when set.
set -euo pipefail

mode="${1:-vault}"
: "${MONO_REGISTRY_PATH:?MONO_REGISTRY_PATH must name the Mono registry folder}"
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
mkdir -p "$MONO_REGISTRY_PATH"
reg="$(cd "$MONO_REGISTRY_PATH" && pwd)"
vendor="$reg/LocalMachine/software/accpac international, inc."
key="$vendor/accpac/configuration"

case "$mode" in
    vault) version=6.5 ;;
    old) version=6.3 ;;
    none) rm -rf "$vendor"; echo "Sage 300 stand-in: configuration key removed from $reg"; exit 0 ;;
    *) echo "usage: MONO_REGISTRY_PATH=DIR $0 [vault|old|none]" >&2; exit 2 ;;
esac

shared="${SAGE300_SHARED_DATA:-$reg/SharedData}"
mkdir -p "$shared"
shared="$(cd "$shared" && pwd)"
cp -R "$here/SharedData/." "$shared/"

# Quoted replacements: bash 5.2 would otherwise read & as the matched text.
xml() { local s="$1"; s="${s//&/'&amp;'}"; s="${s//</'&lt;'}"; s="${s//>/'&gt;'}"; s="${s//\"/'&quot;'}"; printf '%s' "$s"; }
value() { printf '<value name="%s"\ntype="string">%s</value>\n' "$1" "$(xml "$2")"; }

mkdir -p "$key"
{
    echo '<values>'
    value SharedData "$shared"
    value Version "$version"
    value ClientName "${SAGE300_CLIENT_NAME:-Sample Client}"
    if [ "$mode" = vault ]; then
        value VaultServer localhost
        value VaultDatabase SAGEVAULT
        value StoreDatabase SAGESTORE
    fi
    echo '</values>'
} > "$key/values.xml"
echo "Sage 300 stand-in: $mode installation (Version $version) in $reg, SharedData $shared"
