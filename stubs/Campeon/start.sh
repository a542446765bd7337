#!/bin/bash
# Starts the Campeon stand-in (campeon.py) on 127.0.0.1:8093 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8093) 2>/dev/null; }
listening && exit 0
nohup python3 campeon.py 8093 >"${TMPDIR:-/tmp}/stub-campeon.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/Campeon: not listening on 8093" >&2; exit 1
