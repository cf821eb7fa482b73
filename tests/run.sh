#!/usr/bin/env bash
# Builds the program and its tests, runs the tests under Mono in Xvfb and prints "N passed, N failed".
set -u
cd "$(dirname "$0")"
dotnet build ColorPicker.Tests.csproj -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
rm -f results.xml
# A native crash can end the runner without a summary: the XML is what counts.
timeout 1200 xvfb-run -a -s "-screen 0 1024x768x24" \
    mono "$runner" bin/Debug/net48/ColorPicker.Tests.dll -parallel none -noshadow -xml results.xml "$@"
[ -f results.xml ] || { echo "0 passed, 1 failed"; exit 1; }
total=$(grep -o '<assembly [^>]*' results.xml | grep -o ' total="[0-9]*"' | grep -o '[0-9]*')
passed=$(grep -o '<assembly [^>]*' results.xml | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*')
failed=$(grep -o '<assembly [^>]*' results.xml | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*')
errors=$(grep -o '<assembly [^>]*' results.xml | grep -o ' errors="[0-9]*"' | grep -o '[0-9]*')
failed=$((failed + errors))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
