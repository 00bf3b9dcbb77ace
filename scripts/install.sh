#!/usr/bin/env bash
# Installs what a new machine lacks (Mono, its Windows Forms libraries, Xvfb, a Hangul font), then builds everything.
set -euo pipefail
cd "$(dirname "$0")/.."
pkgs="mono-devel libmono-system-windows-forms4.0-cil libmono-system-web4.0-cil libmono-system-io-compression4.0-cil
      libmono-system-io-compression-filesystem4.0-cil xvfb xauth fonts-nanum"
if ! dpkg -s $pkgs > /dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $pkgs
fi
dotnet build Client.sln -nologo -v:q
