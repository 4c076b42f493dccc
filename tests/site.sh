# Starts the site as start.sh does and asks for each job with curl.
cd "$(dirname "$0")/.."
pass=0 fail=0 site=http://127.0.0.1:8080
serve() # site folder
{
    bash start.sh "$1" &> /dev/null & pid=$!
    for i in $(seq 120); do curl -sf -o /dev/null $site/Start/Cases/0 && return; sleep 1; done
}
check() # name, url, cookies, text that the page must hold...
{
    local name=$1 page=$(curl -s -b "$3" "$site$2"); shift 3
    for t; do [[ $page == *"$t"* ]] || { echo "FAIL $name: no $t"; ((fail++)); return; }; done
    ((pass++))
}
serve src
check index '/Start/Index/1234?formId=f1&refId=r9' '' 'customerId: "1234"' 'formId: "f1"' 'refId: "r9"' \
    'siteroot: "http://127.0.0.1:8080"' 'apiUrl: "http://127.0.0.1:8080/api/"' 'idleTimeoutMinutes: 20' 'hideHeader: false' \
    'href="http://127.0.0.1:8080/prod/k247.min.css?ver=' 'src="http://127.0.0.1:8080/prod/k247.min.js?ver='
check cases /Start/Cases/77 '' 'customerId: "77"' 'formId: ""' 'refId: ""'
check form /Start/Form/78/f2 '' 'customerId: "78"' 'formId: "f2"' 'previewId: null'
check preview '/Start/Form/79/f3?preview=1' '' 'formId: null' 'previewId: "f3"'
check cookies /Start/Cases/1 "css=$site/dev/a.css; js=http://c/a.js" "href=\"$site/dev/a.css\"" "src=\"$site/prod/k247.min.js?ver="
check pdf /Start/Pdf/55/x9 '' 'src="http://127.0.0.1:8080/api/pdf/55/x9"'
kill $pid; wait $pid
alt=$(mktemp -d); cp -r src/. $alt
sed -i -e 's|/api"|/api/"|; s|"k24ClientUrl" value=""|"k24ClientUrl" value="http://k/c"|' \
    -e 's|"hideHeader" value="false"|"hideHeader" value="True"|; s|"hideFooter" value="false"|"hideFooter" value="yes"|' $alt/Web.config
serve $alt
check client-url-first /Start/Cases/1 'css=http://c/a.css; js=http://c/a.js' 'href="http://k/c/k247.min.css?ver=' 'src="http://k/c/k247.min.js?ver='
check flags /Start/Cases/1 '' 'hideHeader: true' 'hideFooter: false'
check api-slash-kept /Start/Cases/1 '' 'apiUrl: "http://127.0.0.1:8080/api/"'
check pdf-api-slash /Start/Pdf/55/x9 '' 'src="http://127.0.0.1:8080/api/pdf/55/x9"'
kill $pid; wait $pid; rm -rf $alt
echo "$pass passed, $fail failed"
((fail == 0))
