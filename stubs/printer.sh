#!/bin/sh
# 打印机替身（stand-in for the printer device）: starts CUPS with Debian's cups-pdf queue "PDF"
# as the default printer; each printed job lands as a PDF in $HOME/PDF.
set -e
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 1; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
