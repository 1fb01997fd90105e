#!/usr/bin/env bash
# The test command: builds everything, starts MariaDB and the SQL Server stand-in, and runs the
# tests under Xvfb.
set -eu
cd "$(dirname "$0")"
dotnet build LorroFen.slnx -nologo -v q
bash stubs/SqlServer/start.sh
MONO_IOMAP=all xvfb-run -a dotnet test LorroFen.slnx --no-build
