#!/bin/bash
# Installs what the program and its tests need (Debian packages) and starts the printer stand-in:
# cupsd with the cups-pdf queue PDF as the default printer (pages land as PDF files in ~/PDF).
set -e
packages="mono-devel xvfb xauth fonts-noto-cjk fonts-ipafont-gothic cups printer-driver-cups-pdf poppler-utils mupdf xdg-utils"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5; do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
if ! lpstat -p PDF >/dev/null 2>&1; then
  lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null
  lpadmin -d PDF
fi
