#!/usr/bin/env bash
# Builds every part and runs all tests under Mono in a virtual X display.
# Ends with the line "N passed, N failed"; exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build VisualDesk.slnx -c Release -nologo -v q
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
results="$(mktemp -d)/results.xml"
status=0
( cd tests/bin/Release/net48 && MONO_IOMAP=all timeout 2400 xvfb-run -a mono "$runner" VisualDesk.Tests.dll -noshadow -parallel none -xml "$results" ) || status=$?
passed=$(grep -o 'passed="[0-9]*"' "$results" | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' "$results" | head -1 | grep -o '[0-9]*')
echo "$passed passed, $failed failed"
exit $status
