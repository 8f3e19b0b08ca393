#!/usr/bin/env bash
# 전체 빌드 + 전체 테스트 (README의 한 줄 명령). Mono, xvfb-run 필요 (.ci/run 참고).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PlusOrder.sln -c Release -nologo -v q
[ -f stubs/okdc/Makefile ] && make -s -C stubs/okdc
RUNNER="$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe"
export MONO_IOMAP=all
DLLS=()
for p in $(dotnet sln PlusOrder.sln list | grep -E '^tests/.*\.csproj$'); do
  n="$(basename "$p" .csproj)"
  DLLS+=("$(dirname "$p")/bin/Release/$n.dll")
done
XML="$(mktemp)"
rc=0
xvfb-run -a mono "$RUNNER" "${DLLS[@]}" -noshadow -xml "$XML" || rc=$?
python3 - "$XML" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().findall("assembly")
n = lambda k: sum(int(x.get(k, 0)) for x in a)
print(f"Tests: {n('passed')} passed, {n('failed') + n('errors')} failed, {n('skipped')} skipped")
PY
exit $rc
