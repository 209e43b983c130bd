#!/bin/bash
# Installs, builds and starts the program (under Xvfb when there is no display).
set -e
cd "$(dirname "$0")"
bash setup.sh
dotnet build src -nologo -v q
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then exec mono Sozoku37.exe; else exec xvfb-run -a -s "-screen 0 1280x800x24" mono Sozoku37.exe; fi
