#!/bin/bash
# Builds the solution and runs every xunit test under Mono (and Xvfb, for the Windows Forms
# tests); ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
dotnet build Brarivik.slnx -nologo -v q -clp:ErrorsOnly
packages=$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
rm -f tests/bin/results.xml
set +e
xvfb-run -a mono "$runner" tests/bin/Debug/Brarivik.Tests.dll -noshadow -parallel none -xml tests/bin/results.xml "$@"
code=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
root = ET.parse('tests/bin/results.xml').getroot()
assemblies = root.findall('assembly')
passed = sum(int(a.get('passed', 0)) for a in assemblies)
failed = sum(int(a.get('failed', 0)) + int(a.get('errors', 0)) for a in assemblies)
print(f'{passed} passed, {failed} failed')
PY
exit $code
