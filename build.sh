#!/usr/bin/env bash
# ./build.sh [build|test|run]: build everything; build and run the tests; build and start the program under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
cmd=${1:-build}
dotnet build Weighing.sln -c Release -v q -nologo -clp:NoSummary
app=WeighingApp/bin/Release/net48
case "$cmd" in
  build) ;;
  test)
    runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
    rm -f tests/results.xml
    set +e
    # WinForms under Mono needs an X display (the main window's test): a private Xvfb when none is set.
    xvfb=(); [ -n "${DISPLAY:-}" ] || xvfb=(xvfb-run -a -s '-screen 0 1280x1024x24')
    "${xvfb[@]}" mono "$runner" tests/Weighing.Tests/bin/Release/net48/Weighing.Tests.dll -xml tests/results.xml -parallel none -noshadow
    rc=$?
    set -e
    python3 - <<'PY'
import os, sys, xml.etree.ElementTree as ET
if not os.path.exists('tests/results.xml'): sys.exit('the test run ended before it wrote its results')
a = ET.parse('tests/results.xml').getroot().find('assembly')
t, f, s, e = (int(a.get(k, 0)) for k in ('total', 'failed', 'skipped', 'errors'))
print(f"{t - f - s} passed, {f + e} failed" + (f", {s} skipped" if s else ""))
PY
    exit $rc ;;
  run) exec xvfb-run -a -s '-screen 0 1280x1024x24' mono "$app/WeighingApp.exe" ;;
  *) echo "usage: $0 [build|test|run]" >&2; exit 2 ;;
esac
