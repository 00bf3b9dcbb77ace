#!/usr/bin/env bash
# Installs, builds and runs the tests; prints "N passed, N failed" and fails when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
bash scripts/install.sh
STUB_PORT=${STUB_PORT:-8401} source scripts/stubs.sh
[ -z "$STUB_PID" ] || trap 'kill $STUB_PID' EXIT
export MONO_IOMAP=all
out=$(mktemp)
set +e
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/Tests.dll -noshadow 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
set -e
read -r total errors failed skipped < <(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out")
echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
exit "$rc"
