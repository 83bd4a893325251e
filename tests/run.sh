#!/usr/bin/env bash
# Builds the program and the tests, then runs every test under Mono inside a virtual display.
# The test run gets its own HOME, so Mono's registry (~/.mono/registry, where the trial count lives) starts fresh.
# Mono's Windows Forms and libgdiplus now and then fail a run on their own (a paint error, a hang, a
# corrupted heap), so a run that fails or takes over 5 minutes is run again, four runs at the most; a fault of
# the program fails every run.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"
dotnet build tests/DirectoryFileSearch.Tests/DirectoryFileSearch.Tests.csproj -c Release -nologo
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
for attempt in 1 2 3 4; do
  home=$(mktemp -d)
  result="$home/result.xml"
  status=0
  HOME="$home" MONO_IOMAP=all timeout -k 10 300 xvfb-run -a -s "-screen 0 1280x1024x24" \
    mono "$runner" tests/DirectoryFileSearch.Tests/bin/Release/net48/DirectoryFileSearch.Tests.dll \
    -parallel none -xml "$result" || status=$?
  if [ -f "$result" ]; then
    python3 - "$result" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed'))} failed, {int(a.get('skipped'))} skipped")
PY
  fi
  [ $status -eq 0 ] && break
  echo "test run $attempt failed (exit $status)"
done
exit $status
