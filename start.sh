#!/usr/bin/env bash
# Starts the stand-ins (stubs/), then a program from the shared output folder bin/:
#   ./start.sh [AlleRex|WelroTia] [arguments...]
# on the current display, or under Xvfb when there is none. The stand-ins run until Ctrl-C.
set -euo pipefail
cd "$(dirname "$0")"
bash scripts/install.sh
source scripts/stubs.sh
[ -z "$STUB_PID" ] || trap 'kill $STUB_PID' EXIT
export MONO_IOMAP=all
prog=${1:-AlleRex}
shift || true
cd bin
if [ -n "${DISPLAY:-}" ]; then
  mono "$prog.exe" "$@"
else
  xvfb-run -a mono "$prog.exe" "$@"
fi
[ -z "$STUB_PID" ] || { echo "The program has ended; the stand-ins run on until Ctrl-C."; wait "$STUB_PID"; }
