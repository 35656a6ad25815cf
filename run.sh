#!/usr/bin/env bash
# Builds TorrentFetcher and runs it against the stand-in site (stubs/btjunkie):
#   bash run.sh        starts the program (the site is started unless it already runs)
#   bash run.sh test   builds and runs the tests, against a site of their own
# Where there is no display, Xvfb (with the openbox window manager) stands in for one.
set -eu
cd "$(dirname "$0")"
packages=${NUGET_PACKAGES:-$HOME/.nuget/packages}
project=TorrentFetcher.csproj port=${BTJUNKIE_PORT:-8123}
if [ "${1:-}" = test ]; then project=tests/TorrentFetcher.Tests/TorrentFetcher.Tests.csproj port=8124; fi
dotnet build "$project" -c Release -nologo -v q

export BTJUNKIE_LOG=${TMPDIR:-/tmp}/btjunkie-$port.log
if ! (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
  python3 -u stubs/btjunkie/server.py "$port" 2>"$BTJUNKIE_LOG" &
  site=$!
  trap 'kill $site' EXIT
  until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
fi
export http_proxy=http://127.0.0.1:$port MONO_IOMAP=all

display=()
if [ -z "${DISPLAY:-}" ]; then display=(xvfb-run -a -s "-screen 0 1024x768x24" bash -c 'openbox & exec "$@"' --); fi
if [ "${1:-}" = test ]; then
  # The tests keep their settings (registry, Desktop) in a home of their own, and start with no
  # app settings stored by an earlier run.
  rm -f tests/TorrentFetcher.Tests/bin/Release/net48/TorrentFetcher.Tests.dll.config
  HOME=$(mktemp -d) "${display[@]}" mono "$packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" \
    tests/TorrentFetcher.Tests/bin/Release/net48/TorrentFetcher.Tests.dll --noresult
else
  "${display[@]}" mono bin/Release/net48/TorrentFetcher.exe
fi
