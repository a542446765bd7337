#!/bin/bash
# Starts the Satelite LifeMiles stand-in (satelite.py) on 127.0.0.1:8092 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8092) 2>/dev/null; }
listening && exit 0
nohup python3 satelite.py 8092 >"${TMPDIR:-/tmp}/stub-satelite.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/Satelite: not listening on 8092" >&2; exit 1
