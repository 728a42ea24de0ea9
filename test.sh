#!/usr/bin/env bash
# Builds everything and runs the tests under Mono in a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build GTRozszerzenie.slnx -nologo -v q
export MONO_IOMAP=all
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/GTRozszerzenie.Tests/bin/Debug/net48/GTRozszerzenie.Tests.dll "$@"
