#!/bin/bash
# Builds both programs and the tests, then runs the tests under Mono on an Xvfb display.
# The last line it prints is "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build Nim2SQL.Tests.csproj -nologo -v q
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472)/xunit.console.exe
set +e
MONO_IOMAP=all TERM=xterm xvfb-run -a -s "-screen 0 1280x1024x24" \
    mono "$runner" bin/Nim2SQL.Tests.dll -noshadow -parallel none -xml bin/results.xml "$@"
rc=$?
set -e
summary=$(grep -o '<assembly [^>]*>' bin/results.xml)
passed=$(sed 's/.* passed="\([0-9]*\)".*/\1/' <<<"$summary")
failed=$(sed 's/.* failed="\([0-9]*\)".*/\1/' <<<"$summary")
errors=$(sed 's/.* errors="\([0-9]*\)".*/\1/' <<<"$summary")
echo "$passed passed, $((failed + errors)) failed"
exit $rc
