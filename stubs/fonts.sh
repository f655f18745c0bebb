#!/bin/sh
# Windows 字体目录替身（stand-in for the Windows fonts folder）: PrintFontPdfsharpResolver reads
# c:/windows/Fonts/<file>, on Linux relative to the working directory. This links the file names
# it reads, in the folder given (default: the current one), to Debian's TrueType fonts.
set -e
dir="${1:-.}/c:/windows/Fonts"
mkdir -p "$dir"
t=/usr/share/fonts/truetype
ln -sf $t/arphic-gbsn00lp/gbsn00lp.ttf "$dir/STSONG.TTF"
ln -sf $t/arphic-gbsn00lp/gbsn00lp.ttf "$dir/simfang.TTF"
ln -sf $t/arphic-gkai00mp/gkai00mp.ttf "$dir/simkai.TTF"
ln -sf $t/droid/DroidSansFallbackFull.ttf "$dir/simhei.TTF"
ln -sf $t/droid/DroidSansFallbackFull.ttf "$dir/simhei.ttf"
ln -sf $t/liberation/LiberationSans-Regular.ttf "$dir/arial.TTF"
ln -sf $t/liberation/LiberationSans-Bold.ttf "$dir/arialbd.TTF"
ln -sf $t/liberation/LiberationSans-Italic.ttf "$dir/ariali.TTF"
ln -sf $t/liberation/LiberationSans-BoldItalic.ttf "$dir/arialbi.TTF"
