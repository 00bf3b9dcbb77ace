# Sourced by start.sh and test.sh after the build: fills the download folder of the stand-ins (stubs/run/download),
# starts the API and download server stand-in on 127.0.0.1 unless one answers already (its id in STUB_PID, else
# empty), and points both programs at it.
port=${STUB_PORT:-8400}
run=stubs/run
mkdir -p "$run/download"
cp stubs/system_version.txt bin/AlleRex.exe "$run/download/"
python3 -c "import sys, zipfile; zipfile.ZipFile(sys.argv[1], 'w').write(sys.argv[2], 'NSTrader.exe')" \
  "$run/download/package.zip" stubs/NSTrader/bin/NSTrader.exe
export URL_APIs="http://127.0.0.1:$port"
export URL_DOWNLOAD="http://127.0.0.1:$port/GenTrader/Kw/Download/"
export URL_SYSTEM_VERSION="http://127.0.0.1:$port/GenTrader/Kw/Download/system_version.txt"
STUB_PID=
if ! (echo > "/dev/tcp/127.0.0.1/$port") 2> /dev/null; then
  (cd "$run" && exec dotnet ../ApiStub/bin/ApiStub.dll "$port" download >> api.log 2>&1) &
  STUB_PID=$!
  for _ in $(seq 100); do
    (echo > "/dev/tcp/127.0.0.1/$port") 2> /dev/null && break
    sleep 0.2
  done
fi
