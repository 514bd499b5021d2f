#!/usr/bin/env bash
# Builds ZWGeo.sln and runs every test under Mono (installing mono-complete and xvfb when missing).
set -eo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb >/dev/null
fi
export MONO_IOMAP=all
dotnet build ZWGeo.sln
xvfb-run -a dotnet test ZWGeo.sln --no-build "$@"
