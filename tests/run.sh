#!/usr/bin/env bash
# Builds the whole solution and runs every test assembly under Mono, inside a virtual display.
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build PscadTools.sln -c Release -nologo -v quiet
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# the test projects of the solution, each run from its own output folder
mapfile -t dlls < <(dotnet sln PscadTools.sln list | grep '^tests/' | sed -E 's#^(tests/[^/]+)/([^/]+)\.csproj$#\1/bin/Release/net48/\2.dll#')
out=$(mktemp)
status=0
timeout -k 30 2400 xvfb-run -a mono "$runner" "${dlls[@]}" -parallel none -noshadow 2>&1 | tee "$out" || status=$?
awk '/Total: +[0-9]+, Errors/ { gsub(/,/, ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t += $(i+1); if ($i == "Errors:") e += $(i+1); if ($i == "Failed:") f += $(i+1); if ($i == "Skipped:") s += $(i+1) } }
     END { printf "%d passed, %d failed, %d skipped\n", t - f - e - s, f + e, s }' "$out"
exit $status
