#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (in a virtual X display, for the windows).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build LoadMaster.sln -nologo -v q
runner="$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)"
export MONO_IOMAP=all
# The program keeps its data in the user's documents; the tests get a home of their own.
HOME="$(mktemp -d)" xvfb-run -a mono "$runner" tests/LoadMaster.Tests/bin/Debug/net48/LoadMaster.Tests.dll -nologo -noshadow -xml TestResults.xml "$@"
