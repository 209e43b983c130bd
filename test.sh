#!/bin/bash
# Installs, builds and runs the tests under Xvfb (options and data in a fresh temporary folder).
set -e
cd "$(dirname "$0")"
bash setup.sh
dotnet build tests -nologo -v q
export XDG_CONFIG_HOME=$(mktemp -d)
xvfb-run -a -s "-screen 0 1280x800x24" mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Sozoku37.Tests.dll
