#!/usr/bin/env bash
# The start command: builds, starts MariaDB and the SQL Server stand-in, lays out the GP folder in
# run/GP (Dynamics.exe, AddIns/ with the add-in, Data/) and the forms stand-in in run/BratalinForms,
# then starts the GP stand-in under Mono. Needs a display (DISPLAY, or xvfb-run).
set -eu
cd "$(dirname "$0")"
dotnet build LorroFen.slnx -nologo -v q
bash stubs/SqlServer/start.sh
mkdir -p run/GP/AddIns run/GP/Data run/BratalinForms
cp stubs/Dynamics/bin/Debug/net48/Dynamics.exe run/GP/
cp src/bin/Debug/net48/LorroFen.dll run/GP/AddIns/
cp stubs/BratalinForms/bin/Debug/net48/BratalinForms.exe run/BratalinForms/
cd run/GP
MONO_IOMAP=all exec mono Dynamics.exe
