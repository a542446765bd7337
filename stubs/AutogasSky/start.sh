#!/bin/bash
# Starts the Autogas Sky stand-in (autogas.py) on 127.0.0.1:8096 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8096) 2>/dev/null; }
listening && exit 0
nohup python3 autogas.py 8096 >"${TMPDIR:-/tmp}/stub-autogas.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/AutogasSky: not listening on 8096" >&2; exit 1
