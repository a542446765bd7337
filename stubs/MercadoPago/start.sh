#!/bin/bash
# Starts the MercadoPago stand-in (mercadopago.py) on 127.0.0.1:8097 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8097) 2>/dev/null; }
listening && exit 0
nohup python3 mercadopago.py 8097 >"${TMPDIR:-/tmp}/stub-mercadopago.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/MercadoPago: not listening on 8097" >&2; exit 1
