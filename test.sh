#!/usr/bin/env bash
# Builds everything, starts the back end (start.sh is idempotent) and runs the tests against it.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
"$ROOT/start.sh"
dotnet test "$ROOT/tests/BackEnd.Tests.csproj" -nologo "$@"
