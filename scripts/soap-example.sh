#!/bin/bash
# Calls an EllaLix web method by SOAP 1.1 as a POS does: AuthHeader with dato1 = now at UTC-5 and
# Password = EllaLix.Encriptar(UserName + dato1 + "<TOKEN_SALT>") (3DES-ECB/PKCS7, key MD5("<ENCRYPTION_KEY>"), Base64),
# user agent of a Mono web-service client.
#   scripts/soap-example.sh echoT
#   scripts/soap-example.sh traerEstacion '<pIdEstacion>1</pIdEstacion>'
#   AGE=3 scripts/soap-example.sh echoT      dato1 3 minutes old: SOAP fault "Unauthorized"
M=$1
POS=${POS_USER:-POS1}
DATO1=$(TZ=UTC date -d "-5 hours -${AGE:-0} minutes" +%Y%m%d%H%M%S)
KEY=$(printf '%s' '<ENCRYPTION_KEY>' | md5sum | cut -c1-32)
PASS=$(printf '%s' "$POS$DATO1<TOKEN_SALT>" | openssl enc -des-ede -K "$KEY" -nosalt | base64 -w0)
curl -s -A 'Mono Web Services Client Protocol 4.0.30319.42000' \
  -H 'Content-Type: text/xml; charset=utf-8' -H "SOAPAction: \"http://tempuri.org/$M\"" \
  --data "<?xml version=\"1.0\" encoding=\"utf-8\"?>
<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Header>
<AuthHeader xmlns=\"http://tempuri.org/\"><UserName>$POS</UserName><Password>$PASS</Password><dato1>$DATO1</dato1></AuthHeader>
</soap:Header><soap:Body><$M xmlns=\"http://tempuri.org/\">$2</$M></soap:Body></soap:Envelope>" \
  "${URL:-http://127.0.0.1:8080/EllaLix.asmx}"
echo
