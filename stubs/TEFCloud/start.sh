#!/bin/bash
# Starts the Credibanco TEF Cloud stand-in (tefcloud.py) on 127.0.0.1:8094 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8094) 2>/dev/null; }
listening && exit 0
nohup python3 tefcloud.py 8094 >"${TMPDIR:-/tmp}/stub-tefcloud.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/TEFCloud: not listening on 8094" >&2; exit 1
