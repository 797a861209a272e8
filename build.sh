#!/bin/sh
# Builds everything into bin/ and, with "test", runs the tests there under Xvfb.
set -e
cd "$(dirname "$0")"
for project in EvreRex.csproj example/Example.csproj StartUP/StartUP.csproj stubs/FriendsForYou/FriendsForYou.csproj tests/EvreRex.Tests.csproj; do
	dotnet build -nologo -v q "$project"
done
if [ "$1" = test ]; then
	xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" bin/EvreRex.Tests.dll -noshadow
fi
