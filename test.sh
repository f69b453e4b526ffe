#!/usr/bin/env bash
# Builds the solution and the native stand-ins, then runs the editor's tests under Mono and Xvfb.
# Ends with a line "N passed, N failed"; exits non-zero when the build or a test fails.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build Projects.sln -c Debug -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
out=tests/SchematicDatasetEditor.Tests/bin/Debug/net48
sh stubs/native/build.sh "$out" || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
rm -f "$out/results.xml"
xvfb-run -a mono "$runner" "$out/SchematicDatasetEditor.Tests.dll" -noshadow -parallel none -xml "$out/results.xml"
code=$?
if [ -f "$out/results.xml" ]; then
  passed=$(grep -o 'passed="[0-9]*"' "$out/results.xml" | head -1 | tr -dc 0-9)
  failed=$(grep -o 'failed="[0-9]*"' "$out/results.xml" | head -1 | tr -dc 0-9)
  errors=$(grep -o 'errors="[0-9]*"' "$out/results.xml" | head -1 | tr -dc 0-9)
  echo "${passed:-0} passed, $(( ${failed:-0} + ${errors:-0} )) failed"
else
  echo "0 passed, 1 failed"; code=1
fi
exit $code
