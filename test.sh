#!/usr/bin/env bash
# 전체 빌드 + 전체 테스트 (README의 한 줄 명령). Mono, xvfb-run 필요 (.ci/run 참고).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PlusOrder.sln -c Release -nologo -v q
[ -f stubs/okdc/Makefile ] && make -s -C stubs/okdc
RUNNER="$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe"
export MONO_IOMAP=all
DLLS=()
for p in tests/*/*.csproj; do
  n="$(basename "$p" .csproj)"
  DLLS+=("$(dirname "$p")/bin/Release/$n.dll")
done
xvfb-run -a mono "$RUNNER" "${DLLS[@]}" -noshadow
