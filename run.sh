#!/bin/bash
# bash run.sh test | start (see README.md)
set -e
cd "$(dirname "$0")"
packages="mono-devel xvfb xauth fonts-ipafont-gothic cups printer-driver-cups-pdf poppler-utils mupdf xdg-utils"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5; do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
lpstat -p PDF >/dev/null 2>&1 || { lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null; lpadmin -d PDF; }
if [ "$1" = test ]; then
  dotnet build tests -nologo -v q
  # options and data in a fresh folder
  export XDG_CONFIG_HOME=$(mktemp -d)
  exec xvfb-run -a -s "-screen 0 1280x800x24" mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Sozoku37.Tests.dll
fi
dotnet build src -nologo -v q
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then exec mono Sozoku37.exe; fi
exec xvfb-run -a -s "-screen 0 1280x800x24" mono Sozoku37.exe
