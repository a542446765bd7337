#!/bin/bash
# Starts the Obtevik FleetStar stand-in (obtevik.py) on 127.0.0.1:8095 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8095) 2>/dev/null; }
listening && exit 0
nohup python3 obtevik.py 8095 >"${TMPDIR:-/tmp}/stub-obtevik.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/Obtevik: not listening on 8095" >&2; exit 1
