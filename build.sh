#!/usr/bin/env bash
# Builds the whole suite (native stand-ins, programs, libraries, tests) into out/ and runs every
# test assembly under Mono. Ends with one line "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
mkdir -p out

# Projects that do not compile yet stay out of the build.
LEFT_OUT="
"

# Native stand-ins: every stubs/ folder with a Makefile builds its libraries into out/.
for mk in stubs/*/Makefile; do
  [ -f "$mk" ] && make -s -C "$(dirname "$mk")" OUT="$root/out"
done

projects=$(ls stubs/*/*.csproj */src/*.csproj tests/*/*.csproj 2>/dev/null || true)
{
  echo "<Solution>"
  for p in $projects; do
    case " $(echo $LEFT_OUT) " in *" $p "*) continue ;; esac
    echo "  <Project Path=\"$p\" />"
  done
  echo "</Solution>"
} > .build.slnx
dotnet build .build.slnx -nologo -v q -clp:ErrorsOnly

[ "${1:-}" = "--no-test" ] && exit 0

runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
tests=$(ls out/*.Tests.dll 2>/dev/null || true)
if [ -z "$tests" ]; then echo "0 passed, 0 failed"; exit 1; fi
export MONO_IOMAP=all
set +e
mono "$runner" $tests -noshadow -parallel none | tee out/test.log
rc=${PIPESTATUS[0]}
set -e
# Totals over the assemblies' summary lines: "Total: T, Errors: E, Failed: F, Skipped: S".
sed -n 's/.*Total: *\([0-9]*\), Errors: *\([0-9]*\), Failed: *\([0-9]*\), Skipped: *\([0-9]*\).*/\1 \2 \3 \4/p' out/test.log |
  awk '{ t += $1; f += $2 + $3; s += $4 } END { print t - f - s " passed, " f " failed" }'
exit $rc
