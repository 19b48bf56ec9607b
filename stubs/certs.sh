#!/usr/bin/env bash
# Stand-in for the FURS test CA and for the user's certificate that a person installs on Windows.
# Makes the root "CN=Tax CA Test, O=state-institutions, C=SI", its CRL and a user certificate for
# tax number 12345678; writes ca.pem, ca.crl and test.p12 (password test1234) into stubs/out/ and
# loads them into Mono's CurrentUser stores: My with the key, the trusted root and the CRL.
# The stores live under $XDG_CONFIG_HOME (default stubs/out/config), which is made afresh.
set -euo pipefail
out="$(cd "$(dirname "$0")" && pwd)/out"
export XDG_CONFIG_HOME="${XDG_CONFIG_HOME:-$out/config}"
rm -rf "$out" "$XDG_CONFIG_HOME/.mono"
mkdir -p "$out/ca" "$XDG_CONFIG_HOME"
cd "$out"
touch ca/index.txt
echo 1000 > ca/crlnumber
cat > ca.cnf <<'CNF'
[ca]
default_ca = test_ca
[test_ca]
database = ca/index.txt
crlnumber = ca/crlnumber
default_md = sha256
default_crl_days = 3650
crl_extensions = crl_ext
[crl_ext]
authorityKeyIdentifier = keyid:always
[root_ext]
basicConstraints = critical, CA:true
keyUsage = critical, keyCertSign, cRLSign
subjectKeyIdentifier = hash
[user_ext]
basicConstraints = CA:false
keyUsage = critical, digitalSignature, nonRepudiation, keyEncipherment
subjectKeyIdentifier = hash
authorityKeyIdentifier = keyid
CNF
openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.pem -days 3650 \
  -subj "/C=SI/O=state-institutions/CN=Tax CA Test" -config ca.cnf -extensions root_ext 2>/dev/null
openssl ca -gencrl -config ca.cnf -keyfile ca.key -cert ca.pem 2>/dev/null | openssl crl -outform DER -out ca.crl
# Mono's My store gives no private key for a certificate whose key has a private integer shorter than
# its full size (d under 256 bytes, p, q, dp, dq or qinv under 128; about 1 key in 25), so the
# user's key is made anew until each of them has its full length.
while openssl genrsa -out test.key 2048 2>/dev/null
  openssl rsa -in test.key -traditional -outform DER 2>/dev/null | openssl asn1parse -inform DER |
    awk -F: '/INTEGER/ { n++; if (n > 3 && length($NF) / 2 < (n == 4 ? 256 : 128)) short = 1 } END { exit !short }'
do :; done
openssl req -new -key test.key -out test.csr \
  -subj "/C=SI/O=Testno podjetje/OU=12345678/CN=Blagajna 1" 2>/dev/null
openssl x509 -req -in test.csr -CA ca.pem -CAkey ca.key -set_serial 0x0A1B2C3D4E5F -days 3650 \
  -extfile ca.cnf -extensions user_ext -out test.pem 2>/dev/null
openssl pkcs12 -export -in test.pem -inkey test.key -out test.p12 -passout pass:test1234 \
  -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
cert-sync --quiet --user ca.pem >/dev/null
certmgr -add -crl CA ca.crl >/dev/null
certmgr -add -c -p test1234 My test.p12 >/dev/null
echo "stubs/certs.sh: test.p12 (serial 0A1B2C3D4E5F) in My under $XDG_CONFIG_HOME/.mono"
