#!/usr/bin/env bash
# Builds the program and its tests, then runs each test in a Mono process of its own, with its
# own HOME and machine registry so that Mono's registry starts empty. Needs a display: run it
# under xvfb-run. Prints the totals as "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build tests/HKeyUI.Tests -nologo -v q || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
dll="$PWD/tests/HKeyUI.Tests/bin/Debug/net48/HKeyUI.Tests.dll"
passed=0
failed=0
# Each [Fact] method, or the test names given as arguments. The tests run in the runner's own
# AppDomain (-appdomains denied): when Mono unloads a domain of their own, it may abort the timer
# thread mid-sort, and the runner then ends with an error after the test has passed.
for name in ${*:-$(grep -h -A1 '\[Fact\]' tests/HKeyUI.Tests/*.cs | grep -oP 'void \K\w+')}; do
    home=$(mktemp -d)
    if HOME="$home" PROGRAMDATA="$home" MONO_REGISTRY_PATH="$home/machine" MONO_IOMAP=all \
        timeout 120 mono "$runner" "$dll" -noshadow -nocolor -appdomains denied -method "*.$name" \
        > "$home/log" 2>&1 &&
        grep -q "Total: 1, Errors: 0, Failed: 0, Skipped: 0" "$home/log"; then
        passed=$((passed + 1))
        echo "PASS $name"
    else
        failed=$((failed + 1))
        echo "FAIL $name"
        grep -v '^ *at ' "$home/log" | tail -n 25
    fi
    rm -rf "$home"
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
