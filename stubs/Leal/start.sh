#!/bin/bash
# Starts the Leal stand-in (leal.py) on 127.0.0.1:8091 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8091) 2>/dev/null; }
listening && exit 0
nohup python3 leal.py 8091 >"${TMPDIR:-/tmp}/stub-leal.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/Leal: not listening on 8091" >&2; exit 1
