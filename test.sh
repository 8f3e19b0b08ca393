#!/usr/bin/env bash
# 전체 빌드 + 전체 테스트 (README의 한 줄 명령). Mono, xvfb-run 필요 (.ci/run 참고).
set -euo pipefail
cd "$(dirname "$0")"
make -s -C stubs/okdc
dotnet build PlusOrder.sln -c Release -nologo -v q
# 러너 사본: 테스트 중 Application.StartupPath(= 러너 폴더)에 생기는 log/, images/, adv/ 가 NuGet 캐시에 남지 않도록
RUNDIR="$(mktemp -d)"
cp -r ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/. "$RUNDIR"
RUNNER="$RUNDIR/xunit.console.exe"
export MONO_IOMAP=all
# 테스트 어셈블리마다 따로 실행한다 (한 프로세스에 e_sqlite3가 두 경로에서 로드되면 Mono가 죽는다)
OUT="$(mktemp -d)"
rc=0
for p in $(dotnet sln PlusOrder.sln list | grep -E '^tests/.*\.csproj$'); do
  n="$(basename "$p" .csproj)"
  xvfb-run -a mono "$RUNNER" "$(dirname "$p")/bin/Release/$n.dll" -noshadow -xml "$OUT/$n.xml" || rc=1
done
python3 - "$OUT" <<'PY'
import sys, os, xml.etree.ElementTree as ET
a = [x for f in sorted(os.listdir(sys.argv[1])) for x in ET.parse(os.path.join(sys.argv[1], f)).getroot().findall("assembly")]
n = lambda k: sum(int(x.get(k, 0)) for x in a)
print(f"Tests: {n('passed')} passed, {n('failed') + n('errors')} failed, {n('skipped')} skipped")
PY
exit $rc
