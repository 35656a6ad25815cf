#!/usr/bin/env python3
"""Stand-in for the btjunkie.org torrent site, which is gone and which these machines can't reach.

TorrentFetcher reaches it with its own addresses unchanged, through http_proxy=http://127.0.0.1:PORT:
the request line carries the full address, so btjunkie.org and dl.btjunkie.org are told apart by it.
Every answer is computed from the request and the catalogue beside this file (catalogue.tsv):
  btjunkie.org/search?[p=N&]o=52&t=1&c=C&q=Q   rows of site category C whose title holds every word
                                                of Q (`*` matches any run, size>N / size<N bound MB)
  btjunkie.org/browse/<Name>/page<N>/           every row of that category ('' is all)
  btjunkie.org/torrent/<name>/<hash>            a small page about one row
  dl.btjunkie.org/torrent/<name>/<hash>/download.torrent
                                                a bencoded .torrent for that row, describing one
                                                file of zeros as long as the row's size; <hash>
                                                is the SHA-1 of its bencoded info dictionary
Result pages hold 50 rows, most seeds first, and a "Next >>" link only when another page follows.
Usage: server.py [PORT]   (default 8123; it listens on 127.0.0.1 only)
"""
import hashlib
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

# Index is the site's category id (c=); the names are the browse paths.
CATEGORIES = ['', 'Audio', 'Games', 'Software', 'TV', 'Unsorted', 'Video', 'Anime', 'XXX']
PAGE_ROWS = 50
PIECE_LENGTH = 1 << 24
ANNOUNCE = 'http://tracker.btjunkie.org/announce'

ROW = '''<tr onmouseover="this.className='row_over'" onmouseout="this.className=''">
<th width="65%" align="left"><a href="{download}"><img src="/images/down.png" border="0"></a>
<a href="{detail}" class="BlckUnd">{title}</a>&nbsp;
\t\t<a href="{detail}"><img src="/images/info.png" border="0"></a></th>
<th width="5%" align="center">{votes}</th>
<th width="5%" align="center"><div style="background-image: url('/images/comment_icon.png')"><font size="-2">{comments}</font></div></th>
<th width="10%" align="center"><font color="#808080" style="font-weight: bold;">{size_mb}MB</font></th>
<th width="5%" align="center"><font color="#808080" style="font-weight: bold;">{added}</font></th>
<th width="5%" align="center"><font color="#32CD32" style="font-weight: bold;">{seeds}</font></th>
<th width="5%" align="center"><font color="#00CED1" style="font-weight: bold;">{peers}</font></th>
</tr>
'''
VOTES = '''<div style="background-image: url('/images/vote_{way}.png')"><font size="-2">{count}</font></div>'''
PAGE = '''<html><head><title>btjunkie - {heading}</title></head><body>
<h1>{heading}</h1>
<table id="tab_results" width="100%">
<tr><th>Torrent Name</th><th>Votes</th><th>Comments</th><th>Size</th><th>Added</th><th>Seeds</th><th>Peers</th></tr>
{rows}</table>
<div class="row_footer">{count} torrents{next}</div>
</body></html>
'''


def bencode(value):
    if isinstance(value, int):
        return b'i%de' % value
    if isinstance(value, str):
        value = value.encode('utf-8')
    if isinstance(value, bytes):
        return b'%d:%s' % (len(value), value)
    return b'd' + b''.join(bencode(key) + bencode(value[key]) for key in sorted(value)) + b'e'


def load_catalogue():
    path = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'catalogue.tsv')
    with open(path, encoding='utf-8') as catalogue:
        names = catalogue.readline().rstrip('\n').split('\t')
        rows = [dict(zip(names, line.rstrip('\n').split('\t'))) for line in catalogue if line.strip()]
    full_piece = hashlib.sha1(bytes(PIECE_LENGTH)).digest()
    for row in rows:
        length = int(row['size_mb']) << 20
        whole, rest = divmod(length, PIECE_LENGTH)
        pieces = full_piece * whole + (hashlib.sha1(bytes(rest)).digest() if rest else b'')
        info = {'name': row['title'], 'length': length, 'piece length': PIECE_LENGTH, 'pieces': pieces}
        row['hash'] = hashlib.sha1(bencode(info)).hexdigest()
        row['torrent'] = bencode({'announce': ANNOUNCE, 'info': info})
        slug = re.sub('[^a-z0-9]+', '-', row['title'].lower()).strip('-')
        row['detail'] = '/torrent/%s/%s' % (slug, row['hash'])
        row['download'] = 'http://dl.btjunkie.org%s/download.torrent' % row['detail']
    # Most seeds first; an unknown count ("X") goes last.
    rows.sort(key=lambda row: -int(row['seeds']) if row['seeds'].isdigit() else 1)
    return rows


CATALOGUE = load_catalogue()
BY_HASH = {row['hash']: row for row in CATALOGUE}


def matches(row, words):
    for word in words:
        bound = re.fullmatch(r'size([<>])(\d+)', word, re.I)
        if bound:
            size, limit = int(row['size_mb']), int(bound.group(2))
            if not (size > limit if bound.group(1) == '>' else size < limit):
                return False
        elif not re.search('.*'.join(map(re.escape, word.split('*'))), row['title'], re.I):
            return False
    return True


def in_category(row, category):
    return category == '' or row['category'] == category


def render_row(row):
    votes = int(row['votes'])
    return ROW.format(**dict(row, votes=VOTES.format(way='up' if votes > 0 else 'down', count=abs(votes))
                             if votes else ''))


def result_page(heading, rows, page, next_url):
    shown = rows[(page - 1) * PAGE_ROWS:page * PAGE_ROWS]
    more = len(rows) > page * PAGE_ROWS
    return PAGE.format(heading=heading, rows=''.join(map(render_row, shown)), count=len(rows),
                       next=' <a href="%s" class="WhtUnd">Next >></a>' % next_url if more else '')


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        address = urlsplit(self.path)
        host = address.hostname or self.headers.get('Host', '').split(':')[0]
        query = {key: values[0] for key, values in parse_qs(address.query).items()}
        if host == 'dl.btjunkie.org':
            found = re.fullmatch(r'/torrent/[^/]+/([0-9a-f]{40})/download\.torrent', address.path)
            if found and found.group(1) in BY_HASH:
                return self.answer(200, BY_HASH[found.group(1)]['torrent'], 'application/x-bittorrent')
            return self.answer(404, b'No such torrent', 'text/plain')
        if address.path == '/search':
            category = CATEGORIES[int(query.get('c', 0))]
            words = query.get('q', '').split()
            page = int(query.get('p', 1))
            rows = [row for row in CATALOGUE if in_category(row, category) and matches(row, words)]
            next_url = '/search?p=%d&o=52&t=1&c=%s&q=%s' % (page + 1, query.get('c', 0), '+'.join(words))
            return self.html(result_page('Search: ' + ' '.join(words), rows, page, next_url))
        browse = re.fullmatch(r'/browse/([^/]*)/page(\d+)/?', address.path)
        if browse and browse.group(1) in CATEGORIES:
            category, page = browse.group(1), int(browse.group(2))
            rows = [row for row in CATALOGUE if in_category(row, category)]
            next_url = '/browse/%s/page%d/?o=52&t=1' % (category, page + 1)
            return self.html(result_page('Browse: ' + (category or 'All'), rows, page, next_url))
        detail = re.fullmatch(r'/torrent/[^/]+/([0-9a-f]{40})', address.path)
        if detail and detail.group(1) in BY_HASH:
            row = BY_HASH[detail.group(1)]
            return self.html('<html><body><h1>%s</h1><p>%s, %s MB, added %s, %s seeds, %s peers, '
                             '%s votes, %s comments</p><p><a href="%s">Download torrent</a></p></body></html>'
                             % tuple(row[key] for key in ('title', 'category', 'size_mb', 'added', 'seeds',
                                                          'peers', 'votes', 'comments', 'download')))
        return self.answer(404, b'Not found', 'text/plain')

    def html(self, text):
        self.answer(200, text.encode('utf-8'), 'text/html; charset=utf-8')

    def answer(self, status, body, content_type):
        self.send_response(status)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8123
    ThreadingHTTPServer(('127.0.0.1', port), Handler).serve_forever()
