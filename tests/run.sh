#!/usr/bin/env bash
# Builds and runs the tests under Mono (MONO_IOMAP=all) and Xvfb; ends with a line "N passed, N failed".
cd "$(dirname "$0")/.." || exit 2
rm -rf TestResults
MONO_IOMAP=all xvfb-run -a dotnet test tests/BasketballServer.Tests/BasketballServer.Tests.csproj \
  --logger "trx;LogFileName=results.trx" --results-directory TestResults
rc=$?
counters=$(grep -o '<Counters [^>]*>' TestResults/results.trx 2>/dev/null)
passed=$(echo "$counters" | grep -o ' passed="[0-9]*"' | grep -o '[0-9]\+')
failed=$(echo "$counters" | grep -o ' failed="[0-9]*"' | grep -o '[0-9]\+')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
