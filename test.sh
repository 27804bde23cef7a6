#!/usr/bin/env bash
# Compila a biblioteca e os testes e roda os testes sob Mono; termina com a linha "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null 2>&1; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel || exit 1
fi

dotnet build tests/Domain.Tests/Domain.Tests.csproj -c Release -nologo -v q || exit 1

pacotes=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
runner="$pacotes/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
saida=$(mktemp)
mono "$runner" tests/Domain.Tests/bin/Release/net48/Domain.Tests.dll -noshadow -parallel none "$@" | tee "$saida"

linha=$(grep -E 'Total: [0-9]+' "$saida" | tail -n 1)
rm -f "$saida"
total=$(echo "$linha" | sed -E 's/.*Total: ([0-9]+).*/\1/')
falhas=$(echo "$linha" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
erros=$(echo "$linha" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
puladas=$(echo "$linha" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -n "$linha" ] || { total=0; falhas=0; erros=0; puladas=0; }
falhas=$((falhas + erros))
passaram=$((total - falhas - puladas))
echo "$passaram passed, $falhas failed"
[ "$falhas" -eq 0 ] && [ "$passaram" -gt 0 ]
