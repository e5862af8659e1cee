#!/usr/bin/env bash
# Builds the site and its tests, runs the tests under mono, and ends with "N passed, M failed".
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build src/Site.csproj -nologo -v q
dotnet build tests/Site.Tests/Site.Tests.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed -E 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
set +e
mono "$runner" tests/Site.Tests/bin/Site.Tests.dll -noshadow -parallel none | tee .run-tests.log
status=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" .run-tests.log | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
rm -f .run-tests.log
echo "$((total - failed)) passed, $((failed + errors)) failed"
exit $status
