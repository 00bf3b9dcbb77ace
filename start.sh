#!/usr/bin/env bash
# Starts a program from the shared output folder bin/: ./start.sh [AlleRex|WelroTia] [arguments...]
# On the current display, or under Xvfb when there is none.
set -euo pipefail
cd "$(dirname "$0")"
bash scripts/install.sh
export MONO_IOMAP=all
prog=${1:-AlleRex}
shift || true
cd bin
if [ -n "${DISPLAY:-}" ]; then
  mono "$prog.exe" "$@"
else
  xvfb-run -a mono "$prog.exe" "$@"
fi
