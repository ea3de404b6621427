#!/bin/bash
# Builds the solution and runs the tests under Mono; the last line says how many passed and failed.
set -o pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete >/dev/null || exit 1
fi
dotnet build StarsPhagocytosis.sln -c Release -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow -parallel none -xml TestResults.xml
status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('TestResults.xml').getroot().find('assembly')
print('%s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', '0'))))
PY
exit $status
