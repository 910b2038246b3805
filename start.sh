#!/usr/bin/env bash
# Starts plcMonitor against the stand-ins of stubs/: builds, starts the SQL Server stand-in on
# 127.0.0.1:14330 and a PLC stand-in at each PLC address of the sample data, runs the program from
# run/ (filled from stubs/data on the first start) and stops the stand-ins when the program ends.
set -eu
cd "$(dirname "$0")"
for project in plcMonitor.csproj stubs/SqlServer stubs/Plc; do
    dotnet build "$project" -nologo -v q
done
mkdir -p run
for file in stubs/data/*; do
    [ -e "run/${file##*/}" ] || cp "$file" run/
done
pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe 14330 run & pids+=($!)
for address in $(tail -n +2 run/plcconfig.csv | cut -d, -f2 | sort -u); do
    mono stubs/Plc/bin/Debug/net48/Plc.exe "$address" 2222 & pids+=($!)
done
until (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null; do sleep 0.2; done
display=()
[ -n "${DISPLAY:-}" ] || display=(xvfb-run -a)
cd run
MONO_IOMAP=all "${display[@]}" ../bin/Debug/net48/plcMonitor ../bin/Debug/net48/plcMonitor.exe
