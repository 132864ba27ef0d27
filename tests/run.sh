#!/usr/bin/env bash
# Builds PerformanceCheck, then starts it under Xvfb once for each edition as a user does,
# answers its dialog from the keyboard and checks the title and the values it writes.
cd "$(dirname "$0")/.."
if [ -z "$UNDER_XVFB" ]; then
    dotnet build src/PerformanceCheck -nologo -v q || exit 1
    UNDER_XVFB=1 exec xvfb-run -a bash "$0"
fi

passed=0 failed=0
# check NAME ARGUMENT KEY TITLE REGISTRY-KEY VALUE
check() {
    export MONO_REGISTRY_PATH=$(mktemp -d)
    mono src/PerformanceCheck/bin/Debug/net48/PerformanceCheck.exe $2 &
    local pid=$! title="" problem=""
    for i in $(seq 60); do
        for w in $(xdotool search --name . 2>/dev/null); do
            [ "$(xdotool getwindowname $w)" = "$4" ] && title=$4
        done
        [ -n "$title" ] && break
        sleep 0.5
    done
    [ -z "$title" ] && problem="no dialog titled $4"
    sleep 1
    xdotool key $3
    for i in $(seq 20); do kill -0 $pid 2>/dev/null || break; sleep 0.5; done
    kill -0 $pid 2>/dev/null && { kill $pid; problem="$problem; still running after '$3'"; }
    local values=$(tr -d '\n' 2>/dev/null < "$MONO_REGISTRY_PATH/LocalMachine/software/$5/asm300/values.xml")
    for name in PerformanceCheckDefault PerformanceCheck PerformanceLimitMessage; do
        [[ "$values" == *"name=\"$name\"type=\"int\">$6<"* ]] || problem="$problem; $name is not $6 under $5"
    done
    rm -rf "$MONO_REGISTRY_PATH"
    if [ -z "$problem" ]; then
        passed=$((passed + 1)); echo "ok: $1"
    else
        failed=$((failed + 1)); echo "FAIL: $1: ${problem#; }"
    fi
}

check "English edition, Yes" ""  y Confirmation garsavik 1
check "Japanese edition, No" jp  n 確認         lorvolin 0
check "ux edition, Yes"      ux  y 確認         garsavik 1

echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
