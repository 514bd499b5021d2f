#!/usr/bin/env bash
# Starts the ZWCAD host stand-in with the ZWGeo plug-in; commands are read from standard input.
set -eo pipefail
cd "$(dirname "$0")"
host=stubs/ZwCAD/Host/bin/Debug/net48/ZwCadHost.exe
plugin=001_ZWGeo/bin/Debug/net48/ZWGeo.dll
[ -f "$host" ] && [ -f "$plugin" ] || dotnet build ZWGeo.sln >&2
export MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then exec mono "$host" "$plugin"; fi
exec xvfb-run -a mono "$host" "$plugin"
