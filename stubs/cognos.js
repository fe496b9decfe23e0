// Stand-in for the Cognos 8 report server: a viewer page holding the CVIFrame_NS_ frame for each
// report in stubs/reports/, and that frame's report XML.
const http = require('http');
const fs = require('fs');
const path = require('path');

const server = http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  const name = String(url.searchParams.get('ui.name'));
  const file = path.join(__dirname, 'reports', path.basename(name) + '.xml');
  const found = fs.existsSync(file);
  if (url.pathname === '/cognos8/cgi-bin/cognos.cgi') {
    const frame = found ? `<iframe id="CVIFrame_NS_" src="/cognos8/report?ui.name=${encodeURIComponent(name)}"></iframe>` : '';
    res.end(`<html><body>${frame}</body></html>`);
  } else if (url.pathname === '/cognos8/report' && found) {
    res.setHeader('Content-Type', 'text/xml');
    fs.createReadStream(file).pipe(res);
  } else {
    res.statusCode = 404;
    res.end();
  }
});

server.listen(process.env.PORT || 8080, '127.0.0.1', () => console.log(`http://127.0.0.1:${server.address().port}`));
